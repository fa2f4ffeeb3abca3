// Stand-in for LitJson, the JSON library the DbProxy files import; nothing of it is called,
// so the namespace is all there is.
namespace LitJson
{
    internal static class LitJsonNamespace
    {
    }
}
