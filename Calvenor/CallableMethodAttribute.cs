/*
 * Marks a method with a fixed integer tag, given at construction, plus an optional name settable
 * later.
 */
using System;

namespace Calvenor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CallableMethodAttribute : Attribute
    {
        public CallableMethodAttribute(int tag_number)
        {
            TagNumber = tag_number;
        }
        public int TagNumber { get; private set; }
        public string OptionalMethodName { get; set; }
    }
}
