// Stand-in for DOTween: the game only names the namespace in a using directive.
namespace DG.Tweening
{
}
