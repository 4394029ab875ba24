/*
 * Replaces tagged placeholder strings in child UI Text components with localized or live values
 * while the object is enabled, and puts the placeholders back when it is disabled. A placeholder
 * is a five-letter tag, one separator character and a key. Terms, Descs and Names keys are looked
 * up in DataManager's tables for the current language, while Coins and Infos keys select coin
 * counts or the game version. Each replaced text's placeholder is stored in textDic so
 * RevertToConverterID can restore it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextConverter : MonoBehaviour
{
    private Text[] _texts;
    private string ID = string.Empty;
    string textType = string.Empty;
    string tempText = string.Empty;

    Dictionary<Text, string> textDic = new Dictionary<Text, string>();

    public void OnEnable()
    {
        ConvertText();
    }


    public void ConvertText()
    {
        // Inactive children are included so texts shown later are converted too.
        _texts = GetComponentsInChildren<Text>(true);
        textDic.Clear();
        foreach (var text in _texts)
        {
            // Texts not starting with one of the five tags are left alone.
            if (!text.text.StartsWith("Terms") && !text.text.StartsWith("Descs") && !text.text.StartsWith("Coins") && !text.text.StartsWith("Names") && !text.text.StartsWith("Infos"))
            {
                continue;
            }
            // For Terms=title the tag is Terms and the key is title; the character at index 5 is
            // skipped as the separator.
            textType = text.text.Substring(0, 5);
            ID = text.text.Substring(6);
            switch (textType)
            {
                case "Terms":
                    // A key missing from the table leaves the placeholder text as it is and
                    // unrecorded.
                    if (!DataManager.instance.terms.ContainsKey(ID))
                    {
                        continue;
                    }
                    else
                    {
                        if (DataManager.instance.gameInfo.language == LANGUAGE.KOREAN)
                        {
                            tempText = DataManager.instance.terms[ID].text_k;
                        }
                        else if (DataManager.instance.gameInfo.language == LANGUAGE.ENGLISH)
                        {
                            tempText = DataManager.instance.terms[ID].text_e;
                        }
                        else if (DataManager.instance.gameInfo.language == LANGUAGE.JAPANESE)
                        {
                            tempText = DataManager.instance.terms[ID].text_j;
                        }
                    }
                    break;
                case "Descs":
                    if (!DataManager.instance.descriptions.ContainsKey(ID))
                    {
                        continue;
                    }
                    else
                    {
                        if (DataManager.instance.gameInfo.language == LANGUAGE.KOREAN)
                        {
                            tempText = DataManager.instance.descriptions[ID].text_k;
                        }
                        else if (DataManager.instance.gameInfo.language == LANGUAGE.ENGLISH)
                        {
                            tempText = DataManager.instance.descriptions[ID].text_e;
                        }
                        else if (DataManager.instance.gameInfo.language == LANGUAGE.JAPANESE)
                        {
                            tempText = DataManager.instance.descriptions[ID].text_j;
                        }
                    }
                    break;
                case "Coins":
                    switch (ID)
                    {
                        case "total":
                            // Coin values are read once at conversion and do not update until the
                            // text is converted again.
                            tempText = DataManager.instance.totalCoin.ToString();
                            break;
                        case "current":
                            tempText = DataManager.instance.currentCoinInStage.ToString();
                            break;
                        case "cost":
                            tempText = DataManager.instance.costForContinue.ToString();
                            break;
                    }
                    break;
                case "Names":
                    if (!DataManager.instance.names.ContainsKey(ID))
                    {
                        continue;
                    }
                    else
                    {
                        if (DataManager.instance.gameInfo.language == LANGUAGE.KOREAN)
                        {
                            tempText = DataManager.instance.names[ID].text_k;
                        }
                        else if (DataManager.instance.gameInfo.language == LANGUAGE.ENGLISH)
                        {
                            tempText = DataManager.instance.names[ID].text_e;
                        }
                        else if (DataManager.instance.gameInfo.language == LANGUAGE.JAPANESE)
                        {
                            tempText = DataManager.instance.names[ID].text_j;
                        }
                    }
                    break;
                case "Infos":
                    switch (ID)
                    {
                        case "gameVersion":
                            tempText = "V " + DataManager.instance.gameInfo.gameVersion;
                            break;
                    }
                    break;
            }
            // The placeholder is stored before overwriting so it can be restored. Calling
            // ConvertText again without RevertToConverterID first discards the stored
            // placeholders, since textDic is cleared at the start of each call.
            textDic.Add(text, text.text);
            text.text = tempText;
            // SetAllDirty forces the Text to rebuild its layout and mesh with the new string.
            text.SetAllDirty();
        }
    }


    private void OnDisable()
    {
        // Reverting on disable means the next OnEnable finds the placeholders again and converts
        // them with the current language and values.
        RevertToConverterID();
    }

    public void RevertToConverterID()
    {
        foreach (KeyValuePair<Text, string> item in textDic)
        {
            // A Text destroyed since conversion compares equal to null under Unity's overloaded
            // equality and is skipped.
            if (item.Key == null)
            {
                continue;
            }
            item.Key.text = item.Value;
            item.Key.SetAllDirty();
        }
        textDic.Clear();
    }
}
