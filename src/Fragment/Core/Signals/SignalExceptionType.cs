/*
 * Categories of signal exception, with COMMAND_VALUE_CONFLICT as the default zero value.
 */
namespace Fragment.Core.Signals
{
    public enum SignalExceptionType
    {
        COMMAND_VALUE_CONFLICT,
        COMMAND_VALUE_NOT_FOUND,
        COMMAND_NULL_INJECTION
    }
}
