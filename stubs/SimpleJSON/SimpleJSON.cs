// Stand-in for the SimpleJSON library: only its namespace, so that the scripts' usings compile.
// Nothing in the scripts calls it.
namespace SimpleJSON
{
    // The one type that makes the namespace exist.
    public abstract class JSONNode
    {
    }
}
