/*
 * Pairs an error time with its message; Mode numbers units from 1.
 */
using System;

namespace AuthorisationFailureReport
{
    public class Error
    {
        public DateTime Time;
        public string Message;
    }
    public enum Mode { Minutes = 1, Hours, Days, Weeks, Months };

}
