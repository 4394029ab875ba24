// Stand-in for the DOTween library (DG.Tweening): only its namespace, so that the scripts' usings
// compile. Nothing in the scripts calls it.
namespace DG.Tweening
{
    // The one type that makes the namespace exist.
    public static class DOTween
    {
    }
}
