// 只被引用（using）的命名空间
namespace RenveRix.Common.XML { }
namespace RenveRix.Common.Excel { }
namespace RenveRix.Common.IniFileLib { }
namespace RenveRix.Common.DBBehind { }
namespace RenveRix.Common.SystemBehind { }
namespace RenveRix.Common.Consts { }
namespace RenveRix.Common.DBObject_Table { }
