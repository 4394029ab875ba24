/// <summary>
/// A localised name in Korean (k), English (e), and Japanese (j).
/// </summary>
public class Names {
    public string text_k;
    public string text_e;
    public string text_j;
}
