// A caller's part: join the library as a web API would, send each command and query, print what comes back.
using GALREVAN.BaseOrder.Domain;
using GALREVAN.BaseOrder.Domain.Queries;
using GALREVAN.BaseOrderService.Business;
using GALREVAN.Framework.ApiUtils.Authentication;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

// Wires up the order library the way a hosting app would, then drives it only through MediatR
// requests and prints each reply. Handlers are found in the assembly that holds OrderSaveCommand,
// and IOrderService is an in-memory singleton, so every resolution of that service gets one shared
// instance. The script first saves an order with two addresses and one form. It then reads the
// order back by number and by id, and adds a form, payment, line item and address to it. After a
// second read it checks the validator on a command with no Actor.
var services = new ServiceCollection();
// The configuration is built from no sources, so it holds no keys.
services.RegisterOrderDomainComponents(new ConfigurationBuilder().Build());
services.AddMediatR(cfg => cfg.RegisterServicesFromAssembly(typeof(OrderSaveCommand).Assembly));
// Comes after the domain registration on purpose: for a single GetService lookup, Microsoft DI
// returns the last registration, so this replaces any IOrderService registered earlier.
services.AddSingleton<IOrderService, InMemoryOrderService>();
var mediator = services.BuildServiceProvider().GetRequiredService<IMediator>();

var appId = Guid.NewGuid();
var actor = new RequestUser();
// homeId serves as both the order's AddressId and the Home address's own id, which links the
// customer address to that entry.
var homeId = Guid.NewGuid();
// Kept so that later payment and line-item commands attach to this first form.
var formId = Guid.NewGuid();

var order = await mediator.Send(new OrderSaveCommand
{
    ApplicationId = appId, Actor = actor, Type = "SO", OrderNumber = "SO-1001", BillingCurrency = "EUR",
    AddressId = homeId, SupplierAddressId = "warehouse",
    Addresses = new[]
    {
        new OrderAddressSaveCommand { OrderAddressId = homeId, Name = "Home", Street = "1 Main St" },
        new OrderAddressSaveCommand { OrderAddressId = Guid.NewGuid(), Name = "Warehouse", Street = "9 Dock Rd" },
    },
    OrderForms = new[]
    {
        new OrderFormSaveCommand
        {
            // BillingAddressId is given the address name "Home" rather than a Guid.
            OrderFormId = formId, Name = "Main", BillingAddressId = "Home", Total = 30,
            LineItems = new[] { new OrderLineItemSaveCommand { LineItemId = Guid.NewGuid(), ItemId = "LP-1", Quantity = 2 } },
            Payments = new[] { new OrderPaymentSaveCommand { PaymentId = Guid.NewGuid(), Amount = 30 } },
        },
    },
});
// The null-conditional reads print an empty name when an address is not resolved.
Console.WriteLine($"Saved order {order.OrderNumber}: Id {order.Id}, currency {order.BillingCurrency}, " +
                  $"customer {order.CustomerAddress?.Name}, supplier {order.SupplierAddress?.Name}, billing {order.BillingAddress?.Name}, " +
                  $"{order.Addresses.Count()} addresses, {order.OrderForms.Count()} form(s)");

// The query takes either an OrderNumber or an OrderId; each call sets just one.
var byNumber = await mediator.Send(new GetOrderQuery { ApplicationId = appId, OrderNumber = "SO-1001" });
Console.WriteLine($"Found by order number SO-1001: Id {byNumber.Id}");
var byId = await mediator.Send(new GetOrderQuery { ApplicationId = appId, OrderId = order.Id });
Console.WriteLine($"Found by id {order.Id}: order number {byId.OrderNumber}");

var form = await mediator.Send(new OrderFormSaveCommand { ApplicationId = appId, Actor = actor, OrderId = order.Id, OrderFormId = Guid.NewGuid(), Name = "Return", Total = 12.5m });
Console.WriteLine($"Saved form {form.Name}: Id {form.OrderFormId}, total {form.Total}");

// Amount is a float here, while form totals are decimals.
var payment = await mediator.Send(new OrderPaymentSaveCommand { ApplicationId = appId, Actor = actor, OrderId = order.Id, OrderFormId = formId, PaymentId = Guid.NewGuid(), Amount = 7.5f, InvoiceNumber = "INV-7" });
Console.WriteLine($"Saved payment {payment.PaymentId}: amount {payment.Amount}, invoice {payment.InvoiceNumber}");

var lineItem = await mediator.Send(new OrderLineItemSaveCommand { ApplicationId = appId, Actor = actor, OrderId = order.Id, OrderFormId = formId, LineItemId = Guid.NewGuid(), ItemId = "LP-3", Quantity = 3 });
Console.WriteLine($"Saved line item {lineItem.ItemId}: quantity {lineItem.Quantity}");

var address = await mediator.Send(new OrderAddressSaveCommand { ApplicationId = appId, Actor = actor, OrderId = order.Id, OrderAddressId = Guid.NewGuid(), Name = "Office", Street = "5 High St" });
Console.WriteLine($"Saved address {address.Name}: {address.Street}");

var reread = await mediator.Send(new GetOrderQuery { ApplicationId = appId, OrderId = order.Id });
// First() throws if the order has no forms. The cast exposes LineItems and Payments on the
// concrete form.
var mainForm = (OrderForm)reread.OrderForms.First();
Console.WriteLine($"Read again: {reread.Addresses.Count()} addresses, {reread.OrderForms.Count()} forms, " +
                  $"main form has {mainForm.LineItems.Count()} line items and {mainForm.Payments.Count()} payments");

// The validator is called directly rather than through the mediator, so nothing is saved.
var refusal = new OrderSaveCommandValidator().Validate(new OrderSaveCommand { ApplicationId = appId, OrderNumber = "SO-1002" });
Console.WriteLine($"Order with no Actor: valid {refusal.IsValid}: {string.Join("; ", refusal.Errors.Select(e => e.ErrorMessage))}");
