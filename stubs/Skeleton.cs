namespace Agilent.CTD.Calibration {
public class wd {} public class ErrorCorrectionManager {} public class ReportError {} public class ErrorCondition : System.Exception {} public enum ErrorEnumeration { RuntimeError }
public class x4 {} public class wh {} public class w5 {} public class zf {} public class zg {} public class ProgressHandler {}
namespace ConnectionList { public class Connection : CalStandard.CompositeDevice {} }
namespace CalStandard { public class CompositeDevice {} public class Connector {} }
namespace Solutions { public class TwochannelLSB {} }
}
namespace Agilent.CTD.Utility { public class LimitedQueue<T> : System.Collections.Generic.Queue<T> {} public struct Complex {} public class Set<T> {} }
namespace Agilent.CTD.Calibration { internal class CalInfo { internal CalInfo(int a, int b) {} } }
internal class TestsetInterface { internal unsafe TestsetInterface(cz* p, bool b) {} }
