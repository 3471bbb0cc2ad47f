// 只被引用（using）而其中类型未被调用的命名空间；命名空间要含类型才会出现在程序集中，各放一个内部标记类
namespace RenveRix.Common.XML { internal static class NamespaceMark { } }
namespace RenveRix.Common.Excel { internal static class NamespaceMark { } }
namespace RenveRix.Common.IniFileLib { internal static class NamespaceMark { } }
namespace RenveRix.Common.DBBehind { internal static class NamespaceMark { } }
namespace RenveRix.Common.SystemBehind { internal static class NamespaceMark { } }
namespace RenveRix.Common.Consts { internal static class NamespaceMark { } }
namespace RenveRix.Common.DBObject_Table { internal static class NamespaceMark { } }
