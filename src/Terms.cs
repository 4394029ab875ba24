/*
 * A plain holder for three text strings, text_k, text_e and text_j.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class Terms  {
    public string text_k;
    public string text_e;
    public string text_j;
}
