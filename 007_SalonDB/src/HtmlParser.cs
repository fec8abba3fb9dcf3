using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SalonDB {
/// <summary>
/// Walks the tags of an HTML text in order, giving each as an HtmlTag.
/// </summary>
public class HtmlParser
{
  private static readonly Regex TagRegex = new Regex(@"<([A-Za-z][A-Za-z0-9]*)((?:\s+[^\s=/>]+(?:\s*=\s*(?:""[^""]*""|'[^']*'|[^\s>]+))?)*)\s*(/?)>", RegexOptions.Compiled);
  private static readonly Regex AttributeRegex = new Regex(@"([^\s=/>]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?", RegexOptions.Compiled);
  private readonly string html;
  private int position;

  public HtmlParser(string html)
  {
    this.html = html ?? string.Empty;
  }

  /// <summary>
  /// Finds the next tag named name (any case) after the last one found; false when none is left.
  /// </summary>
  public bool ParseNext(string name, out HtmlTag tag)
  {
    tag = null;
    for (Match match = TagRegex.Match(html, position); match.Success; match = match.NextMatch())
    {
      position = match.Index + match.Length;
      if (string.Compare(match.Groups[1].Value, name, true) != 0)
        continue;
      tag = new HtmlTag { Name = match.Groups[1].Value, Attributes = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase), TrailingSlash = match.Groups[3].Value == "/" };
      foreach (Match attribute in AttributeRegex.Matches(match.Groups[2].Value))
      {
        string value = attribute.Groups[2].Success ? attribute.Groups[2].Value : attribute.Groups[3].Success ? attribute.Groups[3].Value : attribute.Groups[4].Value;
        tag.Attributes[attribute.Groups[1].Value] = value;
      }
      return true;
    }
    position = html.Length;
    return false;
  }
}
}
