/*
 * Subclasses the infrastructure UIExtensionSiteNames class under this module's namespace without
 * adding any members.
 */
namespace CABCommand.CommandModule.Interface.Constants
{
    public class UIExtensionSiteNames : Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
