using System.Collections.Generic;

namespace SalonDB {
/// <summary>
/// An HTML tag in the HTML.
/// </summary>
public class HtmlTag
{
  /// <summary>
  /// Gets or sets the name of the tag.
  /// </summary>
  /// <value>The name of the tag.</value>
  public string Name { get; set; }
  /// <summary>
  /// Gets or sets the attributes.
  /// </summary>
  /// <value>The attributes.</value>
  public Dictionary<string, string> Attributes { get; set; }
  /// <summary>
  /// Gets or sets a value indicating whether [trailing slash] exist.
  /// </summary>
  /// <value><c>true</c> if [trailing slash]; otherwise, <c>false</c>.</value>
  public bool TrailingSlash { get; set; }
}
}
