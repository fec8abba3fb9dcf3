/*
 * Checks single behaviours of the SalonDB models and FileManager. Voiding negates the zeropay
 * amounts, cloning keeps service fields, card truncation handles missing and short numbers, and
 * XML nodes keep special characters as text.
 */
using System.Xml;
using SalonDB;
using Xunit;

namespace Salon.Tests
{
    public class SalonDBModelTests
    {
        [Fact]
        public void CloneAndCancel_NegatesTheZeropaySurchargeAndCashDiscount()
        {
            Order voided = (Order)new Order { Order_zeropay = 3.5, Order_zeropayCashDC = 2 }.CloneAndCancel();

            Assert.Equal(-3.5, voided.Order_zeropay);
            Assert.Equal(-2, voided.Order_zeropayCashDC);
        }

        [Fact]
        public void ServiceClone_KeepsTheCloudFlagAndDuration()
        {
            Service copy = (Service)new Service { Service_cloud = "Y", Service_Duration = "45" }.Clone();

            Assert.Equal("Y", copy.Service_cloud);
            Assert.Equal("45", copy.Service_Duration);
        }

        [Fact]
        public void CardNumberTruncation_IsEmptyWithoutANumberAndKeepsAShortNumberWhole()
        {
            // A missing number gives "" rather than null, and a two-digit number is too short to
            // shorten, so it stays whole.
            Assert.Equal("", new Card().CardAccountNumberTruncation);
            Assert.Equal("12", new Card { CardAccountNumber = "12" }.CardAccountNumberTruncation);
        }

        [Fact]
        public void CreateNode_KeepsASettingWithAnAmpersandOrLessThanAsText()
        {
            XmlNode node = new FileManager().CreateNode(new XmlDocument(), "Message", "Nails & Spa <Open>");

            // InnerText returning the original text shows that & and < were kept as text, not read
            // as markup.
            Assert.Equal("Nails & Spa <Open>", node.InnerText);
        }
    }
}
