// Stands in for SimpleJSON: the scripts only import it.
namespace SimpleJSON
{
    public abstract class JSONNode
    {
    }
}
