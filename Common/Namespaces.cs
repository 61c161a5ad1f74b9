// Namespaces that the code names only in using lines (and the MsgStore alias); they hold nothing.
namespace Network { }
namespace Network.MsgStore { }
namespace XNetwork { }
namespace XNetwork.XClient { }
namespace XNetwork.Message.Bodies { }
namespace XNetwork.Message.HeadValues { }
namespace XNetwork.Message.HeadKeys { }
namespace Stores { }
namespace SampleClassLibrary { }
namespace FPS.TDGame { }
namespace FPS.HelpClass { }
namespace Common.Collision.QuadTree { }
namespace Common.Base { }
