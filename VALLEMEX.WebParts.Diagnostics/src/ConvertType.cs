/*
 * Converts an object to TValue without throwing. Boxed IConvertible value types go through
 * Enum.ToObject for enum targets (int 4 becomes LogLevel.Warn) or IConvertible.ToType otherwise.
 * Other objects are cast only when already a TValue, and any mismatch or failure yields
 * default(TValue).
 */
using System;
using System.Diagnostics;

namespace VALLEMEX.WebParts.Diagnostics
{
    public static class ConvertType
    {
        public static TValue FromObject<TValue>(object from)
        {
            TValue result = default(TValue);
            try
            {
                if ((from is ValueType) && (from is IConvertible))
                {
                    Type switchToType = typeof(TValue);
                    if (switchToType.IsEnum) result = (TValue)Enum.ToObject(switchToType, from);
                    else result = (TValue)((IConvertible)from).ToType(switchToType, null);
                }
                else if (from is TValue)
                {
                    result = (TValue)from;
                }
            }
            catch (Exception)
            {
                Debug.Assert(false);
            }
            return result;
        }
    }
}
