/*
 * Runs a turn-based news game. Each Tweet asset is shown, the player picks one of two replies,
 * faction scores shift, and faction comments appear one second apart. Control goes ShowNews →
 * GoToAnswer → SelectOption → ShowReact → React, and then End either loops back to ShowNews or
 * shows the result sliders. SelectOption sets the four per-faction reaction flags that React
 * reads, and ShowNews clears them each turn. Spawned comments are kept in a list so that End can
 * destroy them and stop a React run that is still going before moving on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Plays a sound when a news item or reply appears and each time a comment is published.
    /// </summary>
    public AudioManager AM;
    //NEWS
    public int NewsToShow;
    public Tweet[] News;
    public Image NewsImg;
    public TextMeshProUGUI NewsTxt;
    public GameObject NewsGO;
    //ANSWAER
    public GameObject AnswerGO;
    //REACTION
    public GameObject ReactionGO;
    //RESULT
    public GameObject ResultsGO;

    //SCELTA
    public TextMeshProUGUI OptionTitle;
    public TextMeshProUGUI Option1;
    public TextMeshProUGUI Option2;
    /// <summary>
    /// Holds 0 for the first reply and the passed value otherwise; ShowReact shows post text only
    /// when this is 0 or 1.
    /// </summary>
    int OptionSelected;
    //REACTION
    public TextMeshProUGUI PostText;
    /// <summary>
    /// Prefab instantiated once per reaction; it must carry a Comment component, because
    /// PublishReaction reads its Logo, Text and Writer fields.
    /// </summary>
    public GameObject Comment;
    //RESULT
    public Slider Slider1;
    public Slider Slider2;
    public Slider Slider3;
    public Slider Slider4;
    //GLOBAL
    //Cattolici Tradizionalisti
    [Range(1, 10)] public float Tradizionalisti;
    //Militaristi
    [Range(1, 10)] public float Militaristi;
    //Populisti
    [Range(1, 10)] public float Populisti;
    //Imprenditori
    [Range(1, 10)] public float Imprenditori;
    
    public Sprite CristianiSprite;
    public Sprite MilitaristiSprite;
    public Sprite PopulistiSprite;
    public Sprite ImprenditoriSprite;

    //Variabili che valutano la reazione
    int TradizionalistiReaction;
    int MilitaristiReaction;
    int PopulistiReaction;
    int ImprenditoriReaction;
    /// <summary>
    /// Counts the comments published so far in the current React run; PublishReaction uses it to
    /// offset each new comment.
    /// </summary>
    int HowManyReactions;

    /// <summary>
    /// Vertical spacing per earlier comment: with 100, the third comment sits 200 units from the
    /// prefab's anchored position.
    /// </summary>
    public float ReactionLenght;
    public Vector3 firstReactionPos;

    //Current Tweet
    public Tweet CurrentTweet;

    //Reactions suddivise per Posizione e Follower/Following
    public string[] LowReactionFL;
    public string[] LowReactionFH;
    public string[] MidReactionFL;
    public string[] MidReactionFH;
    public string[] HighReactionFL;
    public string[] HighReactionFH;
    //lista di commenti
    List<GameObject> commenti = new List<GameObject>();



    /// <summary>
    /// Parent transform for the spawned comments.
    /// </summary>
    public GameObject canvas;

    // Start is called before the first frame update
    void Start()
    {
        // The answer and results panels start hidden, and ShowNews hides the reaction panel, so
        // only the news shows at launch. News must hold at least one item, since ShowNews indexes
        // it directly.
        AnswerGO.SetActive(false);
        ResultsGO.SetActive(false);
        NewsToShow = 0;
        ShowNews();
        //VALORE GLOBALE
        Tradizionalisti = 5; Militaristi = 5; Populisti = 5; Imprenditori = 5;

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Fills the news panel from the current item and plays the incoming cue.
    /// </summary>
    public void ShowNews()
    {
        ReactionGO.SetActive(false);
        NewsGO.SetActive(true);
        NewsImg.sprite = News[NewsToShow].NewsImage;
        NewsTxt.text = News[NewsToShow].NewsText;
        //STATS
        CurrentTweet = News[NewsToShow];
        // Clears the last turn's flags so they cannot produce comments in this turn.
        TradizionalistiReaction = 0;
        MilitaristiReaction = 0;
        PopulistiReaction = 0;
        ImprenditoriReaction = 0;

        AM.GracchiaIn();

    }

    /// <summary>
    /// Swaps to the reply panel, reusing the news text as the title and filling the two option
    /// labels.
    /// </summary>
    public void GoToAnswer()
    {
        NewsGO.SetActive(false);
        AnswerGO.SetActive(true);
        OptionTitle.text = News[NewsToShow].NewsText;
        Option1.text = News[NewsToShow].Option1;
        Option2.text = News[NewsToShow].Option2;
    }

    /// <summary>
    /// Applies the chosen reply's Influence array. Only the first index holding 1 or more gets
    /// Support, called that many times. Then only the first index holding exactly -1 gets
    /// Unsupport. Example: Influence1 {0, 2, 0, -1} raises Militaristi from 5 to 7 and lowers
    /// Imprenditori from 5 to 4, leaving the flags at 0, 1, 0, -1.
    /// </summary>
    public void SelectOption(int Option)
    {
        CurrentTweet = News[NewsToShow]; if (Option == 0)
        { OptionSelected = Option; if (CurrentTweet.Influence1[0] >= 1) { for (int i = 0; i < CurrentTweet.Influence1[0]; i++) { Support(0); } } else if (CurrentTweet.Influence1[1] >= 1) { for (int i = 0; i < CurrentTweet.Influence1[1]; i++) { Support(1); } } else if (CurrentTweet.Influence1[2] >= 1) { for (int i = 0; i < CurrentTweet.Influence1[2]; i++) { Support(2); } } else if (CurrentTweet.Influence1[3] >= 1) { for (int i = 0; i < CurrentTweet.Influence1[3]; i++) { Support(3); } }
            // This pass must follow the Support pass, because each Support call zeroes the other
            // factions' flags and would erase a -1 set earlier.
            if (CurrentTweet.Influence1[0] == -1) { Unsupport(0); } else if (CurrentTweet.Influence1[1] == -1) { Unsupport(1); } else if (CurrentTweet.Influence1[2] == -1) { Unsupport(2); } else if (CurrentTweet.Influence1[3] == -1) { Unsupport(3); } }
        else { OptionSelected = Option; if (CurrentTweet.Influence2[0] >= 1) { for (int i = 0; i < CurrentTweet.Influence2[0]; i++) { Support(0); } } else if (CurrentTweet.Influence2[1] >= 1) { for (int i = 0; i < CurrentTweet.Influence2[1]; i++) { Support(1); } } else if (CurrentTweet.Influence2[2] >= 1) { for (int i = 0; i < CurrentTweet.Influence2[2]; i++) { Support(2); } } else if (CurrentTweet.Influence2[3] >= 1) { for (int i = 0; i < CurrentTweet.Influence2[3]; i++) { Support(3); } }
            if (CurrentTweet.Influence2[0] == -1) { Unsupport(0); } else if (CurrentTweet.Influence2[1] == -1) { Unsupport(1); } else if (CurrentTweet.Influence2[2] == -1) { Unsupport(2); } else if (CurrentTweet.Influence2[3] == -1) { Unsupport(3); } }
        ShowReact();
    }

    /// <summary>
    /// Shows the chosen reply as the post, then starts React by name.
    /// </summary>
    void ShowReact()
    {
        AnswerGO.SetActive(false);
        ReactionGO.SetActive(true);
        if (OptionSelected == 0) { PostText.text = CurrentTweet.Option1; }
        else if (OptionSelected == 1) { PostText.text = CurrentTweet.Option2; }
        // The coroutine runs over later frames, so ShowReact returns before any comment appears.
        StartCoroutine("React");

        AM.GracchiaIn();
    }

    /// <summary>
    /// Publishes at most one comment per faction, in the order 0 to 3, after a one-second wait
    /// before each check, so a turn takes about four seconds even when nobody reacts. Following the
    /// SelectOption example: Militaristi has flag 1 and score 7, so it draws from MidReactionFH;
    /// Imprenditori has flag -1 and score 4, so it draws from MidReactionFL.
    /// </summary>
    public IEnumerator React()
    {
        // Reset here so the first comment of this run gets offset zero.
        HowManyReactions = 0;
        yield return new WaitForSeconds(1);
        if (TradizionalistiReaction != 0)
        {
            //Write Comment in Canvas
            HowManyReactions++;
            // Band bounds are inclusive: a score of exactly 3 uses the low pool and exactly 7 the
            // mid pool.
            if (TradizionalistiReaction == -1)
            {
                if (Tradizionalisti <= 3) { PublishReaction(0, LowReactionFL[Random.Range(0, LowReactionFL.Length)]); }
                else if (Tradizionalisti <= 7) { PublishReaction(0, MidReactionFL[Random.Range(0, MidReactionFL.Length)]); }
                else if (Tradizionalisti <= 10) { PublishReaction(0, HighReactionFL[Random.Range(0, HighReactionFL.Length)]); }
            }
            else if (TradizionalistiReaction == 1)
            {
                if (Tradizionalisti <= 3) { PublishReaction(0, LowReactionFH[Random.Range(0, LowReactionFH.Length)]); }
                else if (Tradizionalisti <= 7) { PublishReaction(0, MidReactionFH[Random.Range(0, MidReactionFH.Length)]); }
                else if (Tradizionalisti <= 10) { PublishReaction(0, HighReactionFH[Random.Range(0, HighReactionFH.Length)]); }
            }
        }
        yield return new WaitForSeconds(1f);
        //REACTION MILITARISTI
        if (MilitaristiReaction != 0)
        {
            //Write Comment in Canvas
            HowManyReactions++;
            if (MilitaristiReaction == -1)
            {
                if (Militaristi <= 3) { PublishReaction(1, LowReactionFL[Random.Range(0, LowReactionFL.Length)]); }
                else if (Militaristi <= 7) { PublishReaction(1, MidReactionFL[Random.Range(0, MidReactionFL.Length)]); }
                else if (Militaristi <= 10) { PublishReaction(1, HighReactionFL[Random.Range(0, HighReactionFL.Length)]); }
            }
            else if (MilitaristiReaction == 1)
            {
                if (Militaristi <= 3) { PublishReaction(1, LowReactionFH[Random.Range(0, LowReactionFH.Length)]); }
                else if (Militaristi <= 7) { PublishReaction(1, MidReactionFH[Random.Range(0, MidReactionFH.Length)]); }
                else if (Militaristi <= 10) { PublishReaction(1, HighReactionFH[Random.Range(0, HighReactionFH.Length)]); }
            }
        }
        yield return new WaitForSeconds(1f);
        //REACTION POPULISTI
        if (PopulistiReaction != 0)
        {
            //Write Comment in Canvas
            HowManyReactions++;
            if (PopulistiReaction == -1)
            {
                if (Populisti <= 3) { PublishReaction(2, LowReactionFL[Random.Range(0, LowReactionFL.Length)]); }
                else if (Populisti <= 7) { PublishReaction(2, MidReactionFL[Random.Range(0, MidReactionFL.Length)]); }
                else if (Populisti <= 10) { PublishReaction(2, HighReactionFL[Random.Range(0, HighReactionFL.Length)]); }
            }
            else if (PopulistiReaction == 1)
            {
                if (Populisti <= 3) { PublishReaction(2, LowReactionFH[Random.Range(0, LowReactionFH.Length)]); }
                else if (Populisti <= 7) { PublishReaction(2, MidReactionFH[Random.Range(0, MidReactionFH.Length)]); }
                else if (Populisti <= 10) { PublishReaction(2, HighReactionFH[Random.Range(0, HighReactionFH.Length)]); }
            }
        }
        yield return new WaitForSeconds(1f);
        //REACTION IMPRENDITORI
        if (ImprenditoriReaction != 0)
        {
            HowManyReactions++;
            if (ImprenditoriReaction == -1)
            {
                if (Imprenditori <= 3) { PublishReaction(3, LowReactionFL[Random.Range(0, LowReactionFL.Length)]); }
                else if (Imprenditori <= 7) { PublishReaction(3, MidReactionFL[Random.Range(0, MidReactionFL.Length)]); }
                else if (Imprenditori <= 10) { PublishReaction(3, HighReactionFL[Random.Range(0, HighReactionFL.Length)]); }
            }
            if (ImprenditoriReaction == 1)
            {
                if (Imprenditori <= 3) { PublishReaction(3, LowReactionFH[Random.Range(0, LowReactionFH.Length)]); }
                else if (Imprenditori <= 7) { PublishReaction(3, MidReactionFH[Random.Range(0, MidReactionFH.Length)]); }
                else if (Imprenditori <= 10) { PublishReaction(3, HighReactionFH[Random.Range(0, HighReactionFH.Length)]); }
            }
        }
    }

    /// <summary>
    /// Raises one faction's score by one and makes it the only flagged faction: its flag becomes 1
    /// and the other three are cleared. An index outside 0–3 changes nothing.
    /// </summary>
    public void Support(int Class)
    {
        switch (Class)
        {

            //CASO TRADIZIONALISTI
            case 0: Tradizionalisti++; TradizionalistiReaction = 1; MilitaristiReaction = 0; PopulistiReaction = 0; ImprenditoriReaction = 0; break;

            //CASO MILITARISTI
            case 1: Militaristi++; TradizionalistiReaction = 0; MilitaristiReaction = 1; PopulistiReaction = 0; ImprenditoriReaction = 0; break;

            //CASO POPULISTI
            case 2: Populisti++; TradizionalistiReaction = 0; MilitaristiReaction = 0; PopulistiReaction = 1; ImprenditoriReaction = 0; break;

            //CASO IMPRENDITORI
            case 3: Imprenditori++; TradizionalistiReaction = 0; MilitaristiReaction = 0; PopulistiReaction = 0; ImprenditoriReaction = 1; break;
        }
    }

    /// <summary>
    /// Lowers one faction's score by one and sets only that faction's flag to -1, leaving the other
    /// flags unchanged.
    /// </summary>
    void Unsupport(int Class)
    {
        switch (Class)
        {
            //CASO TRADIZIONALISTI
            case 0: Tradizionalisti--; TradizionalistiReaction = -1; break;

            //CASO MILITARISTI
            case 1: Militaristi--; MilitaristiReaction = -1; break;

            //CASO POPULISTI
            case 2: Populisti--; PopulistiReaction = -1; break;

            //CASO IMPRENDITORI
            case 3: Imprenditori--; ImprenditoriReaction = -1; break;
        }
    }

    /// <summary>
    /// Spawns a comment under canvas, records it for End, and fills its logo, text and author for
    /// faction index 0–3. The outgoing sound plays even for another index, where the fields keep
    /// the prefab's values.
    /// </summary>
    void PublishReaction(int WhoIsWriting, string ReactionText)
    {
        GameObject NewC = Instantiate(Comment, canvas.transform);
        commenti.Add(NewC);
        Image LogoImg = NewC.GetComponent<Comment>().Logo;
        TextMeshProUGUI TextUI = NewC.GetComponent<Comment>().Text;
        TextMeshProUGUI Writer = NewC.GetComponent<Comment>().Writer;
        // HowManyReactions was already incremented, so the first comment gets no offset and the
        // second is offset by one ReactionLenght.
        NewC.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, ReactionLenght) * (HowManyReactions - 1);
        switch (WhoIsWriting)
        {
            case 0:
                LogoImg.sprite = CristianiSprite;
                TextUI.text = ReactionText;
                Writer.text = "Don Mattew Hill";
                break;
            case 1:
                LogoImg.sprite = MilitaristiSprite;
                TextUI.text = ReactionText;
                Writer.text = "Isaac Rommel";
                break;
            case 2:
                LogoImg.sprite = PopulistiSprite;
                TextUI.text = ReactionText;
                Writer.text = "Michael lentz";
                break;
            case 3:
                LogoImg.sprite = ImprenditoriSprite;
                TextUI.text = ReactionText;
                Writer.text = "Richard Westershire";
                break;
        }
        AM.GracchiaOut();
    }

    //Click Per tornare alla prossima notizia
    public void End()
    {
        // Advances the item index before anything else, so the check below sees the next position.
        NewsToShow++;
        //Destroy all published comments
        foreach (GameObject commento in commenti)
        {
            Destroy(commento);
        }
        commenti.Clear();
        // Stops a React run still publishing; otherwise it could add comments after the list was
        // cleared, and those would never be destroyed.
        StopAllCoroutines();
        // Every news item is shown in turn. When the index passes the last one, the results appear
        // instead.
        if (NewsToShow < News.Length) { ShowNews(); }
        else
        {
            ReactionGO.SetActive(false);
            ResultsGO.SetActive(true);
            // The scores are floats, so the division keeps fractions: a score of 7 sets the slider
            // to 0.7.
            Slider1.value = Tradizionalisti/10; print(Tradizionalisti / 10f);
            Slider2.value = Militaristi/10;
            Slider3.value = Populisti/10;
            Slider4.value = Imprenditori/10;

        }
    }
}
