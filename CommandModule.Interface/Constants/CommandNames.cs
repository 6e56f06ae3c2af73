/*
 * Subclasses the infrastructure CommandNames class under this module's namespace without adding
 * any members.
 */
namespace CABCommand.CommandModule.Interface.Constants
{
    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
    {
    }
}
