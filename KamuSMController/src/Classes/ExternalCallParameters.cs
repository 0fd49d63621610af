/*
 * Groups settable values that are carried together: a document path, PIN, timestamp, method name
 * and two boolean flags.
 */
namespace KamuSMController.Classes
{
    public class ExternalCallParameters
    {
        public string DocumentPath { get; set; }
        public string Pin { get; set; }
        public string TimeStamp { get; set; }
        public bool Xlong { get; set; }
        public string MethodName { get; set; }
        public bool ReturnValue { get; set; }
    }
}
