/*
 * Plays one-shot sounds through this object's AudioSource: two cues that other scripts request,
 * and a click on each left mouse press and release.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip gracchioIn, gracchioOut, clickDown, clickUp;

    /// <summary>
    /// Set in Start, so the play methods work only after Start has run.
    /// </summary>
    AudioSource AS;

    public void GracchiaIn()
    {
        AS.PlayOneShot(gracchioIn);
    }

    public void GracchiaOut()
    {
        AS.PlayOneShot(gracchioOut);
    }

    public void ClickDown()
    {
        AS.PlayOneShot(clickDown);
    }

    public void ClickOut()
    {
        AS.PlayOneShot(clickUp);
    }

    // Start is called before the first frame update
    void Start()
    {
        AS = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
		{
            ClickDown();
        }

        if(Input.GetMouseButtonUp(0))
		{
            ClickOut();
        }
    }
}
