/*
 * Holds a reaction comment's UI fields and can destroy its own object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Comment : MonoBehaviour
{
    public TextMeshProUGUI Text;
    public TextMeshProUGUI Writer;
    public Image Logo;

    public void Destroy(){Destroy(gameObject);}
}
