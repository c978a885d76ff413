/// <summary>
/// A text table row that holds one text.
/// </summary>
public class TextManagerDataSingle
{
    private readonly string text;

    public TextManagerDataSingle(string text)
    {
        this.text = text;
    }

    public string GetText()
    {
        return text;
    }

    public string GetTextFormat(params object[] args)
    {
        return string.Format(text, args);
    }
}
