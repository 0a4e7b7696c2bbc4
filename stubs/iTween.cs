// Stand-in for the iTween library: the scripts only look the component up by type.
public class iTween : UnityEngine.MonoBehaviour
{
}
