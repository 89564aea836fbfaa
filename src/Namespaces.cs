// Namespaces that the scripts import and take nothing from.
namespace utils { }
namespace datalocal { }
namespace Game { }
namespace Multi { }
namespace LoveCatcher { }
namespace Serialization { }
namespace RedefineDef { }
namespace UI.Root { }
