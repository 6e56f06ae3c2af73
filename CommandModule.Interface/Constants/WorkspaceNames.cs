/*
 * Subclasses the infrastructure WorkspaceNames class under this module's namespace without adding
 * any members.
 */
namespace CABCommand.CommandModule.Interface.Constants
{
    public class WorkspaceNames : Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
