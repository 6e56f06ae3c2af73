/*
 * Holds event topic name strings; only StatusUpdate is declared.
 */
namespace CABCommand.Infrastructure.Interface.Constants
{
    public class EventTopicNames
    {
        public const string StatusUpdate = "StatusUpdate";
    }
}
