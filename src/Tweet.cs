/*
 * One news asset: image, text, and two replies, each with four faction influences that GameManager
 * reads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewTweet")]
public class Tweet : ScriptableObject
{
    public Sprite NewsImage;
    public string NewsText;
    public string Option1;
    public string Option2;

    public int[] Influence1 = new int[4];
    public int[] Influence2 = new int[4];
}
