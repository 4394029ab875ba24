/// <summary>
/// A localised description in Korean (k), English (e), and Japanese (j).
/// </summary>
public class Descriptions {
    public string text_k;
    public string text_e;
    public string text_j;
}
