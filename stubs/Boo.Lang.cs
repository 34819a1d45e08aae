// Stand-in for the Boo and UnityScript runtime libraries, which Unity ships and some scripts still import.
namespace Boo.Lang { }

namespace UnityScript.Lang { }
