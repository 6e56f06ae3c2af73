/*
 * Subclasses the infrastructure EventTopicNames class under this module's namespace without adding
 * any members.
 */
namespace CABCommand.CommandModule.Interface.Constants
{
    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
