// Stand-in for the vendor framework's logging: hands every call on to NLog.
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Personify.Logging
{
    public class Logger : NLog.Logger
    {
    }

    public static class LogManager
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Logger GetCurrentClassLogger()
        {
            return GetLogger(new StackFrame(1, false).GetMethod().DeclaringType.FullName);
        }

        public static Logger GetLogger(string name)
        {
            return (Logger)NLog.LogManager.GetLogger(name, typeof(Logger));
        }
    }
}
