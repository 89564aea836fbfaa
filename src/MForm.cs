using System.Text;

/// <summary>
/// Builds a GET URL "url?k=v&amp;k=v". Values go in as given: callers escape them.
/// </summary>
public class MForm
{
    private StringBuilder url;
    private char sep = '?';

    public MForm(string url)
    {
        this.url = new StringBuilder(url);
    }

    public void AddField(string key, object value)
    {
        url.Append(sep).Append(key).Append('=').Append(value);
        sep = '&';
    }

    public string ToUString()
    {
        return url.ToString();
    }
}
