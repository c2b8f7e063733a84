// Stand-in for Unity's UnityEngine.UI namespace, which Actuator names in a using; nothing in it is
// called.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
    }
}
