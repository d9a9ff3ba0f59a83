// Stand-in for the order service that the caller registers as IOrderService: keeps orders in memory,
// per application id. Register it as a singleton.
using GALREVAN.BaseService.Entities.Interfaces;
using GALREVAN.Framework.ApiUtils.Authentication;

namespace GALREVAN.BaseOrderService.Business
{
    public class InMemoryOrderService : IOrderService
    {
        private readonly Dictionary<Guid, List<OrderGroup>> _orders = new();

        public Task<IOrderGroup> SaveOrderDetailAsync(Guid applicationId, OrderGroup orderGroup, RequestUser? actor)
        {
            lock (_orders)
            {
                if (!_orders.TryGetValue(applicationId, out var orders))
                {
                    _orders[applicationId] = orders = new List<OrderGroup>();
                }
                Upsert(orders, new[] { orderGroup }, x => x.Id);
            }
            return Task.FromResult<IOrderGroup>(orderGroup);
        }

        public Task<IOrderGroup?> FindAsync(Guid applicationId, OrderId orderId)
        {
            return Task.FromResult<IOrderGroup?>(Orders(applicationId).FirstOrDefault(x => x.Id == orderId.Value));
        }

        public Task<IOrderGroup?> FindAsync(Guid applicationId, string orderNumber)
        {
            return Task.FromResult<IOrderGroup?>(Orders(applicationId).FirstOrDefault(x => x.OrderNumber == orderNumber));
        }

        public Task<IEnumerable<IOrderForm>> SaveOrderFormsAsync(Guid applicationId, OrderId orderId, IEnumerable<OrderForm> forms, RequestUser? actor)
        {
            lock (_orders)
            {
                Upsert(Order(applicationId, orderId).OrderFormEntities, forms, x => x.OrderFormId);
            }
            return Task.FromResult<IEnumerable<IOrderForm>>(forms.ToList());
        }

        public Task<IEnumerable<IPayment>> SaveOrderPaymentsAsync(Guid applicationId, OrderId orderId, OrderFormId orderFormId, IEnumerable<OrderPayment> payments, RequestUser? actor)
        {
            lock (_orders)
            {
                Upsert(Form(applicationId, orderId, orderFormId).PaymentEntities, payments, x => x.PaymentId);
            }
            return Task.FromResult<IEnumerable<IPayment>>(payments.ToList());
        }

        public Task<IEnumerable<ILineItem>> SaveOrderLineItemsAsync(Guid applicationId, OrderId orderId, OrderFormId orderFormId, IEnumerable<OrderLineItem> lineItems, RequestUser? actor)
        {
            lock (_orders)
            {
                Upsert(Form(applicationId, orderId, orderFormId).LineItemEntities, lineItems, x => x.LineItemId);
            }
            return Task.FromResult<IEnumerable<ILineItem>>(lineItems.ToList());
        }

        public Task<IEnumerable<IOrderAddress>> SaveOrderAddressesAsync(Guid applicationId, OrderId orderId, IEnumerable<OrderAddress> addresses, RequestUser? actor)
        {
            lock (_orders)
            {
                Upsert(Order(applicationId, orderId).AddressEntities, addresses, x => x.OrderAddressId);
            }
            return Task.FromResult<IEnumerable<IOrderAddress>>(addresses.ToList());
        }

        private List<OrderGroup> Orders(Guid applicationId)
        {
            lock (_orders)
            {
                return _orders.TryGetValue(applicationId, out var orders) ? orders.ToList() : new List<OrderGroup>();
            }
        }

        private OrderGroup Order(Guid applicationId, OrderId orderId)
        {
            return Orders(applicationId).FirstOrDefault(x => x.Id == orderId.Value)
                   ?? throw new InvalidOperationException($"Order {orderId.Value} does not exist.");
        }

        private OrderForm Form(Guid applicationId, OrderId orderId, OrderFormId orderFormId)
        {
            return Order(applicationId, orderId).OrderFormEntities.FirstOrDefault(x => x.OrderFormId == orderFormId.Value)
                   ?? throw new InvalidOperationException($"Order form {orderFormId.Value} does not exist in order {orderId.Value}.");
        }

        /// <summary>
        /// Replaces each item that has the same id, or adds it.
        /// </summary>
        private static void Upsert<T>(List<T> list, IEnumerable<T> items, Func<T, Guid> id)
        {
            foreach (var item in items)
            {
                var index = list.FindIndex(x => id(x) == id(item));
                if (index < 0)
                {
                    list.Add(item);
                }
                else
                {
                    list[index] = item;
                }
            }
        }
    }
}
