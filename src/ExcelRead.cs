/*
 * When the object starts, loads the linktrack text resource, splits it into rows on carriage
 * returns and into cells on commas, and logs each cell of the second row.
 */
using UnityEngine;

public class ExcelRead : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        TextAsset m_TextAsset = (TextAsset)Resources.Load("linktrack", typeof(TextAsset));
        string[] rowList = m_TextAsset.text.Split('\r');
        string[][] m_StringList = new string[rowList.Length][];
        for(int i = 0; i < rowList.Length; i++)
        {
            m_StringList[i] = rowList[i].Split(',');
        }
        // Needs at least two rows. Text with no carriage return leaves index 1 out of range.
        for(int i=0;i<m_StringList[1].Length; i++)
        {
            Debug.Log(" -------  " + m_StringList[1][i]);
        }
    }
}
