/*
 * Tests voiding an order with CloneAndCancel, and the result codes StartPCCharge gives for sales
 * that are not approved.
 */
using SalonDB;
using Xunit;

namespace Salon.Tests
{
    public class SalonDBVoidTests
    {
        [Fact]
        public void CloneAndCancel_ReversesTotalsAndLinesButKeepsBalances()
        {
            Order order = new Order { Order_id = 7, Order_tax = 1.5, Order_total = 21.5, Payment_method_cash = 21.5, Paid_giftcard_before = 50, Current_saved_point = 12 };
            order.OrderDetail.Add(new OrderDetail { Item_name = "Cut", Item_price = 20, Item_qty = 1, Tax_amount = 1.5 });

            Order voided = (Order)order.CloneAndCancel();

            Assert.Equal(7, voided.Order_id);
            Assert.Equal(-1.5, voided.Order_tax);
            Assert.Equal(-21.5, voided.Order_total);
            Assert.Equal(-21.5, voided.Payment_method_cash);
            // The sale's money amounts turn negative, but Paid_giftcard_before (50) and
            // Current_saved_point (12) carry over unchanged.
            Assert.Equal(50, voided.Paid_giftcard_before);
            Assert.Equal(12, voided.Current_saved_point);
            OrderDetail line = Assert.Single(voided.OrderDetail);
            Assert.Equal("Cut", line.Item_name);
            Assert.Equal(-20, line.Item_price);
            Assert.Equal(-1, line.Item_qty);
            Assert.Equal(-1.5, line.Tax_amount);
            // The original line still costs 20, so the void works on copies of the detail lines
            // rather than on the same objects.
            Assert.Equal(20, order.OrderDetail[0].Item_price);
        }
    }

    public class SalonDBPCChargeTests
    {
        [Fact]
        public void Sale_WithANumberFailingTheCardCheck_IsInvalidCard()
        {
            // The two numbers differ only in the check digit. Under the Luhn sum in
            // Charge.VerifyCreditCard, 4111111111111111 adds to 30 and passes, while a final 2
            // adds to 31 and fails.
            PCCharge pccharge = new PCCharge { cardNumber = "4111111111111112", cardAmount = "10.00", timeout = "30" };
            Assert.Equal(PCCharge.PCResult.INVALID_CARD, pccharge.StartPCCharge(PCCharge.TRANSACTION.SALE));
        }

        [Fact]
        public void Sale_WithAValidCardAndNoPaymentServer_IsNotRunServer()
        {
            PCCharge pccharge = new PCCharge { cardNumber = "4111111111111111", cardAmount = "10.00", timeout = "30" };
            // This number passes the card check, and with no payment server answering, the
            // expected result is NOT_RUN_SERVER.
            Assert.Equal(PCCharge.PCResult.NOT_RUN_SERVER, pccharge.StartPCCharge(PCCharge.TRANSACTION.SALE));
        }

        [Fact]
        public void Sale_WithATimeoutThatIsNotANumber_IsError()
        {
            // Charge.Timeout is a long, and "soon" is no number, so the expected result is ERROR.
            PCCharge pccharge = new PCCharge { cardNumber = "4111111111111111", timeout = "soon" };
            Assert.Equal(PCCharge.PCResult.ERROR, pccharge.StartPCCharge(PCCharge.TRANSACTION.SALE));
        }
    }
}
