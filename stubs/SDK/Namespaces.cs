// Stand-in for the namespaces of SDKs the game names in using lines but uses nothing from.
namespace com.P31.GameStudio { }
namespace P31RestKit { }
namespace DigitalRubyShared { }
namespace PGProtocol { }
namespace Jack.Utils { }
