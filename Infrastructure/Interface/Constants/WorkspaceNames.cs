/*
 * Declares no workspace names; the class has no members.
 */
namespace CABCommand.Infrastructure.Interface.Constants
{
    public class WorkspaceNames
    {
    }
}
