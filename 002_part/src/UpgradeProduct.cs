/*
 * XML-serialised shop entry; sku is read from an attribute, other fields from child elements.
 */
using System.Xml;
using System.Xml.Serialization;

public class UpgradeProduct
{

	[XmlAttribute("sku")]
	public string sku;
	public int[] price;
	public string title;
	public string sprite;
	public string description;

}
