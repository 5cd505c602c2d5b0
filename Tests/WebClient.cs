using System.Data;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Tests;

/// <summary>
/// A small browser for the site that ./run.sh serves: keeps the ASP.NET session cookie, holds the
/// current page and posts its form back as a browser would (hidden fields, view state, inputs,
/// selects, textareas, the clicked button or the __doPostBack target). HTML is read with regular
/// expressions: ASP.NET writes its attributes in double quotes.
/// </summary>
public class WebClient : IDisposable
{
    public const string ConnectionString = "Server=127.0.0.1;Database=WPT;User ID=WPTUser;Password=PASSWORD_PLACEHOLDER";
    readonly HttpClient http;
    const string Attrs = @"(?:[^>""']|""[^""]*""|'[^']*')*"; // a tag's attributes (Mono leaves '>' unescaped in values)

    /// <summary>A browser's User-Agent: only for it does Mono render the client-side validation script.</summary>
    public const string Browser = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/156.0 Safari/537.36";

    public WebClient(int timeoutSeconds = 120, string userAgent = null)
    {
        var handler = new HttpClientHandler { CookieContainer = Cookies, UseCookies = true, AllowAutoRedirect = true };
        http = new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1:8080/"), Timeout = TimeSpan.FromSeconds(timeoutSeconds) };
        if (userAgent != null) http.DefaultRequestHeaders.UserAgent.ParseAdd(userAgent);
    }

    public CookieContainer Cookies { get; } = new();
    /// <summary>Throw when the site answers with a status of 400 or more (the message holds the error page's text).</summary>
    public bool ThrowOnError { get; set; } = true;
    /// <summary>The current page: its HTML and address (path and query, e.g. "/wpt_nodemonitor.aspx").</summary>
    public string Html { get; private set; } = "";
    public Uri Url { get; private set; }
    public string Path => Url?.PathAndQuery;
    /// <summary>The last response, whether a page or a download.</summary>
    public HttpStatusCode LastStatus { get; private set; }
    public string LastContentType { get; private set; }
    public string LastContentDisposition { get; private set; }
    public byte[] LastBody { get; private set; }

    public Task<string> Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

    /// <summary>Posts the current page's form. <paramref name="button"/> is the name of a submit or image
    /// input (or the end of it after a '$'); any other value is sent as __EVENTTARGET, with
    /// fields["__EVENTARGUMENT"] as its argument. <paramref name="fields"/> override the form's values by
    /// name; a null value removes the field (e.g. to uncheck a checkbox).</summary>
    public Task<string> Post(string button, Dictionary<string, string> fields = null)
    {
        var input = FindButton(button);
        return Submit(input, input == null ? button : null, fields?.GetValueOrDefault("__EVENTARGUMENT"), fields);
    }

    /// <summary>A __doPostBack(eventTarget, argument) as TreeView, Menu, GridView links and AutoPostBack controls do.</summary>
    public Task<string> PostBack(string eventTarget, string argument, Dictionary<string, string> fields = null) =>
        Submit(null, eventTarget, argument, fields);

    Task<string> Submit(string button, string eventTarget, string argument, Dictionary<string, string> fields)
    {
        var (action, form) = Form();
        var name = button == null ? null : Attr(button, "name");
        if (button != null && Attr(button, "type")?.ToLowerInvariant() == "image") { form[name + ".x"] = "1"; form[name + ".y"] = "1"; }
        else if (button != null) form[name] = Attr(button, "value") ?? "";
        else { form["__EVENTTARGET"] = eventTarget; form["__EVENTARGUMENT"] = argument ?? ""; }
        foreach (var (k, v) in fields ?? new())
            if (k is "__EVENTTARGET" or "__EVENTARGUMENT" && button == null) continue;
            else if (v == null) form.Remove(k);
            else form[k] = v;
        var body = string.Join("&", form.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value)));
        var request = new HttpRequestMessage(HttpMethod.Post, action)
        { Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded") };
        return Send(request);
    }

    /// <summary>The name attribute of the element whose id ends with the suffix.</summary>
    public string FindName(string idSuffix) => Attr(Element(idSuffix).Tag, "name");

    /// <summary>The inner text of the element whose id ends with the suffix: tags dropped, entities decoded,
    /// white space collapsed, trimmed.</summary>
    public string Text(string idSuffix)
    {
        var inner = Element(idSuffix).Inner;
        inner = Regex.Replace(inner, $@"</?(br|p|div|td|th|tr|li|table)\b{Attrs}>", " ", RegexOptions.IgnoreCase);
        inner = WebUtility.HtmlDecode(Regex.Replace(inner, $"</?[a-zA-Z]{Attrs}>", ""));
        return Regex.Replace(inner, @"\s+", " ").Trim();
    }

    /// <summary>An input's value, a select's selected value (else its first), a textarea's text.</summary>
    public string Value(string idSuffix)
    {
        var (tag, inner) = Element(idSuffix);
        if (tag.StartsWith("<select", StringComparison.OrdinalIgnoreCase)) return SelectValue(inner);
        if (tag.StartsWith("<textarea", StringComparison.OrdinalIgnoreCase)) return TextareaValue(inner);
        return Attr(tag, "value");
    }

    public bool Checked(string idSuffix) => HasFlag(Element(idSuffix).Tag, "checked");

    /// <summary>The element (opening tag and inner HTML) whose id is the suffix or ends with "_" + suffix
    /// (else merely ends with it); the first such in the page.</summary>
    public (string Tag, string Inner) Element(string idSuffix)
    {
        var tags = Regex.Matches(Html, $@"<([a-zA-Z]\w*)\b{Attrs}\sid=""([^""]*)""{Attrs}>").ToList();
        var m = tags.FirstOrDefault(t => t.Groups[2].Value == idSuffix || t.Groups[2].Value.EndsWith("_" + idSuffix))
             ?? tags.FirstOrDefault(t => t.Groups[2].Value.EndsWith(idSuffix))
             ?? throw new InvalidOperationException($"no element with id ending in '{idSuffix}' on {Path}");
        var name = m.Groups[1].Value;
        if (m.Value.EndsWith("/>") || Regex.IsMatch(name, "^(input|img|br|hr|meta|link)$", RegexOptions.IgnoreCase)) return (m.Value, "");
        int start = m.Index + m.Length, depth = 1;
        foreach (Match t in new Regex($@"<(/?){name}\b{Attrs}>", RegexOptions.IgnoreCase).Matches(Html, start))
        {
            depth += t.Groups[1].Value == "/" ? -1 : 1;
            if (depth == 0) return (m.Value, Html[start..t.Index]);
        }
        return (m.Value, Html[start..]);
    }

    /// <summary>The form's action and the fields a browser would send (without any button).</summary>
    (string Action, Dictionary<string, string> Fields) Form()
    {
        var form = Regex.Match(Html, $@"(<form\b{Attrs}>)(.*?)</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        if (!form.Success) throw new InvalidOperationException($"no form on {Path}");
        var action = new Uri(Url, Attr(form.Groups[1].Value, "action") ?? Url.PathAndQuery).ToString();
        var body = form.Groups[2].Value;
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(body, $@"<input\b{Attrs}>", RegexOptions.IgnoreCase))
        {
            var name = Attr(m.Value, "name");
            var type = (Attr(m.Value, "type") ?? "text").ToLowerInvariant();
            if (name == null || HasFlag(m.Value, "disabled") || type is "submit" or "image" or "button" or "reset" or "file") continue;
            if (type is "checkbox" or "radio" && !HasFlag(m.Value, "checked")) continue;
            fields[name] = Attr(m.Value, "value") ?? (type is "checkbox" or "radio" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(body, $@"(<select\b{Attrs}>)(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            if (Attr(m.Groups[1].Value, "name") is { } name && !HasFlag(m.Groups[1].Value, "disabled")
                && SelectValue(m.Groups[2].Value, HasFlag(m.Groups[1].Value, "multiple")) is { } value)
                fields[name] = value; // a browser posts nothing for a list with no option it can send
        foreach (Match m in Regex.Matches(body, $@"(<textarea\b{Attrs}>)(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            if (Attr(m.Groups[1].Value, "name") is { } name && !HasFlag(m.Groups[1].Value, "disabled"))
                fields[name] = TextareaValue(m.Groups[2].Value);
        return (action, fields);
    }

    /// <summary>The submit or image input named <paramref name="name"/> (or whose name ends with "$" + it), else null.</summary>
    string FindButton(string name)
    {
        var buttons = Regex.Matches(Html, $@"<input\b{Attrs}>", RegexOptions.IgnoreCase).Select(m => m.Value)
            .Where(t => (Attr(t, "type") ?? "").ToLowerInvariant() is "submit" or "image").ToList();
        var found = buttons.Where(t => Attr(t, "name") == name).ToList();
        if (found.Count == 0) found = buttons.Where(t => Attr(t, "name")?.EndsWith("$" + name) == true).ToList();
        if (found.Count > 1) throw new InvalidOperationException($"several buttons named '{name}' on {Path}");
        return found.FirstOrDefault();
    }

    static string SelectValue(string options, bool multiple = false)
    {
        var all = Regex.Matches(options, $@"<option\b({Attrs})>(.*?)</option>", RegexOptions.Singleline | RegexOptions.IgnoreCase).ToList();
        var option = all.FirstOrDefault(o => HasFlag(o.Groups[1].Value, "selected")) ?? (multiple ? null : all.FirstOrDefault());
        return option == null ? null : Attr("<option " + option.Groups[1].Value + ">", "value") ?? WebUtility.HtmlDecode(option.Groups[2].Value).Trim();
    }

    // A browser drops the newline that starts a textarea; Mono also indents the text with tabs after it.
    static string TextareaValue(string inner) => WebUtility.HtmlDecode(Regex.Replace(inner, @"^\r?\n\t*", ""));

    /// <summary>The decoded value of an attribute of an opening tag, or null.</summary>
    public static string Attr(string tag, string name)
    {
        var m = Regex.Match(tag, $@"\s{Regex.Escape(name)}\s*=\s*(?:""([^""]*)""|'([^']*)')", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value) : null;
    }

    static bool HasFlag(string tag, string name) =>
        Regex.IsMatch(Regex.Replace(tag, @"""[^""]*""|'[^']*'", "\"\""), $@"\s{name}\b", RegexOptions.IgnoreCase);

    async Task<string> Send(HttpRequestMessage request)
    {
        using var response = await http.SendAsync(request);
        LastStatus = response.StatusCode;
        LastBody = await response.Content.ReadAsByteArrayAsync();
        LastContentType = response.Content.Headers.ContentType?.ToString();
        LastContentDisposition = response.Content.Headers.ContentDisposition?.ToString();
        Encoding encoding;
        try { encoding = Encoding.GetEncoding(response.Content.Headers.ContentType?.CharSet?.Trim('"') ?? "utf-8"); }
        catch (ArgumentException) { encoding = Encoding.UTF8; }
        var text = encoding.GetString(LastBody);
        // A download (Content-Disposition: attachment) leaves the current page as it was, as in a browser.
        if (LastContentDisposition?.StartsWith("attachment", StringComparison.OrdinalIgnoreCase) != true)
        {
            Url = response.RequestMessage.RequestUri;
            Html = text;
        }
        if (ThrowOnError && (int)response.StatusCode >= 400)
        {
            var plain = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(text, @"<(script|style)\b.*?</\1>", "", RegexOptions.Singleline), "<[^>]*>", " "));
            plain = Regex.Replace(plain, @"\s+", " ").Trim();
            throw new HttpRequestException($"{request.Method} {request.RequestUri}: {(int)response.StatusCode} {plain[..Math.Min(plain.Length, 3000)]}");
        }
        return text;
    }

    public void Dispose() => http.Dispose();

    // ---- database, for seeding rows as the wireless gateway would and for reading what the site wrote ----

    public static MySqlConnection Db()
    {
        var connection = new MySqlConnection(ConnectionString);
        connection.Open();
        return connection;
    }

    static MySqlCommand Command(MySqlConnection connection, string sql, (string, object)[] args)
    {
        var command = new MySqlCommand(sql, connection);
        foreach (var (name, value) in args) command.Parameters.AddWithValue(name.StartsWith('@') ? name : "@" + name, value ?? DBNull.Value);
        return command;
    }

    /// <summary>Runs a statement, e.g. Exec("INSERT INTO WPT_Nodes (ID, NodeName) VALUES (@id, @n)", ("id", 257), ("n", "N1")).</summary>
    public static int Exec(string sql, params (string, object)[] args)
    {
        using var connection = Db();
        return Command(connection, sql, args).ExecuteNonQuery();
    }

    /// <summary>The first column of the first row (null for none or NULL).</summary>
    public static object Scalar(string sql, params (string, object)[] args)
    {
        using var connection = Db();
        var value = Command(connection, sql, args).ExecuteScalar();
        return value is DBNull ? null : value;
    }

    public static DataTable Query(string sql, params (string, object)[] args)
    {
        using var connection = Db();
        var table = new DataTable();
        table.Load(Command(connection, sql, args).ExecuteReader());
        return table;
    }
}
