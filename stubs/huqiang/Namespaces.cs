// Stand-in for the HGUI UI framework (huqiang): namespaces that the game imports but takes nothing from.
namespace huqiang.UI { }
namespace huqiang.Single { }
namespace huqiang.Core.UI { }
namespace huqiang.Core.UGUI { }
namespace huqiang.Core.UIComponentData { }
namespace huqiang.Core.MapData { }
namespace huqiang.Core.DataBase { }
namespace huqiang.Core.DataStruct { }
namespace huqiang.Core.DataStructural { }
namespace HGUI { }
namespace HGUIDemo { }
