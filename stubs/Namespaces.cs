// Namespaces the game's scripts import (using DataBase; using Stores; using cn.best.appsdk;) but take
// nothing from. C# needs a type for a namespace to exist, so each holds one empty internal class.
namespace DataBase { internal class Empty { } }
namespace Stores { internal class Empty { } }
namespace cn.best.appsdk { internal class Empty { } }
