using UnityEngine;

public partial class TextCrawl : MonoBehaviour
{
    public virtual string extractSpecialCharacters(string theString)
    {
        return DB.extractSpecialCharacters(theString);
    }

    /// <summary>
    /// Sets the crawl's text and starts it at height startY, from where Update scrolls it up.
    /// </summary>
    public virtual void assignText(string theText, int startY)
    {
        myText.text = theText;
        Vector3 start = myTransform.position;
        start.y = startY;
        myTransform.position = start;
    }
}
