using Xunit;

namespace Salon.Tests
{
    // The column layout of the OPOS receipt lines.
    public class SalesReceiptTests
    {
        private readonly OposReceiptPrint receipt = new OposReceiptPrint();

        [Fact]
        public void ItemLinesPutThePriceAtTheRightEdge()
        {
            Assert.Equal("Haircut      $25.00", receipt.MakePrintString(19, "Haircut", "$25.00"));
            // A wide (CJK) letter takes two columns.
            Assert.Equal("커트   $25.00", receipt.MakePrintString(13, "커트", "$25.00"));
            // A line too long for the paper gets no padding.
            Assert.Equal("Manicure$9.00", receipt.MakePrintString(5, "Manicure", "$9.00"));
        }

        [Fact]
        public void PaymentLinesAreIndentedTwentyColumns()
        {
            Assert.Equal(new string(' ', 20) + "Cash    $5.00", receipt.MakePrintStringPaidMethod(33, "Cash", "$5.00"));
        }

        [Fact]
        public void ThreeColumnLinesEndTheQuantityAtTheCentre()
        {
            Assert.Equal("Service" + new string(' ', 22) + "3" + new string(' ', 5) + "$120.00",
                receipt.MakePrintThreeString(42, 30, "Service", "3", "$120.00"));
        }
    }
}
