/*
 * Each order command and query is sent through IMediator against the in-memory order service. The
 * tests check what the handlers return and what a later GetOrderQuery reads back. Each test builds
 * its order with NewOrder, whose fixed ids let later commands point at that order, its one form
 * and its addresses. The store lives in the provider built by the constructor, and xUnit makes a
 * new class instance per test, so saved orders do not carry over between tests.
 */
using FluentValidation;
using GALREVAN.BaseOrder.Domain;
using GALREVAN.BaseOrder.Domain.Queries;
using GALREVAN.BaseOrderService.Business;
using GALREVAN.Framework.ApiUtils.Authentication;
using GALREVAN.Framework.Common;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.BaseOrder.Tests;

/// <summary>
/// Each job sent through IMediator, with the services joined as a caller joins them.
/// </summary>
public class OrderJobTests
{
    /// <summary>
    /// These ids are static, so they stay the same for every test in a run; NewOrder and the
    /// follow-up commands rely on that to refer to the same application, form and addresses.
    /// </summary>
    private static readonly Guid AppId = Guid.NewGuid();
    private static readonly Guid WarehouseId = Guid.NewGuid();
    private static readonly Guid BillingId = Guid.NewGuid();
    private static readonly Guid CustomerId = Guid.NewGuid();
    private static readonly Guid FormId = Guid.NewGuid();
    private readonly IMediator _mediator;

    public OrderJobTests()
    {
        var services = new ServiceCollection();
        services.RegisterOrderDomainComponents(new ConfigurationBuilder().Build());
        services.AddMediatR(cfg => cfg.RegisterServicesFromAssembly(typeof(OrderSaveCommand).Assembly));
        // Registered as a singleton, so every Send in one test reads and writes the same store; if
        // it were transient, each resolution would start empty.
        services.AddSingleton<IOrderService, InMemoryOrderService>();
        _mediator = services.BuildServiceProvider().GetRequiredService<IMediator>();
    }

    /// <summary>
    /// SupplierAddressId "WAREHOUSE" differs in case from the address named "Warehouse", and
    /// AddressId is the Guid of the address named "Home"; the first test expects both to be found.
    /// </summary>
    private static OrderSaveCommand NewOrder() => new()
    {
        ApplicationId = AppId,
        Actor = new RequestUser(),
        Type = "SO",
        OrderNumber = "SO-1001",
        BillingCurrency = "EUR",
        AddressId = CustomerId,
        SupplierAddressId = "WAREHOUSE",
        Addresses = new[]
        {
            new OrderAddressSaveCommand { OrderAddressId = WarehouseId, Name = "Warehouse" },
            new OrderAddressSaveCommand { OrderAddressId = BillingId, Name = "Billing" },
            new OrderAddressSaveCommand { OrderAddressId = CustomerId, Name = "Home" },
        },
        OrderForms = new[]
        {
            new OrderFormSaveCommand
            {
                // Reuses the static FormId so the payment and line-item tests can add to this
                // form; its BillingAddressId is BillingId in upper case, which must still resolve
                // to the address named "Billing".
                OrderFormId = FormId,
                BillingAddressId = BillingId.ToString().ToUpperInvariant(),
                LineItems = new[] { new OrderLineItemSaveCommand { LineItemId = Guid.NewGuid(), ItemId = "LP-1", Quantity = 2 } },
                Payments = new[] { new OrderPaymentSaveCommand { PaymentId = Guid.NewGuid(), Amount = 20 } },
            },
        },
    };

    [Fact]
    public async Task SaveOrder_derives_the_Id_and_finds_its_addresses_by_id_or_name()
    {
        var dto = await _mediator.Send(NewOrder());

        // Id was left unset, so it is expected to come from Type and OrderNumber joined, "SO" +
        // "SO-1001" = "SOSO-1001", passed to GenerateGuidFromString; the same type and number
        // always give the same Id.
        Assert.Equal(GuidUtils.GenerateGuidFromString("SO" + "SO-1001"), dto.Id);
        Assert.Equal(3, dto.Addresses.Count());
        // No address id equals "WAREHOUSE", so this can only match by name, with case ignored.
        Assert.Equal(WarehouseId, dto.SupplierAddress.OrderAddressId);
        Assert.Equal("Billing", dto.BillingAddress.Name);
        Assert.Equal("Home", dto.CustomerAddress.Name);
        Assert.Equal("EUR", dto.BillingCurrency);
        var form = Assert.IsType<OrderForm>(Assert.Single(dto.OrderForms));
        Assert.Equal("LP-1", Assert.IsType<OrderLineItem>(Assert.Single(form.LineItems)).ItemId);
        Assert.Equal(20, Assert.IsType<OrderPayment>(Assert.Single(form.Payments)).Amount);
    }

    [Fact]
    public async Task SaveOrder_keeps_a_given_Id_and_leaves_unmatched_addresses_null()
    {
        // Breaks each lookup in turn: an explicit Id, a supplier name that no address has, an
        // empty customer id and no forms at all.
        var command = NewOrder();
        command.Id = Guid.NewGuid();
        command.SupplierAddressId = "Nowhere";
        command.AddressId = Guid.Empty;
        command.OrderForms = null!;

        var dto = await _mediator.Send(command);

        Assert.Equal(command.Id, dto.Id);
        Assert.Null(dto.SupplierAddress);
        Assert.Null(dto.CustomerAddress);
        // The only billing address id in NewOrder sits on its form, so with no forms the billing
        // address is expected to be null too.
        Assert.Null(dto.BillingAddress);
    }

    [Fact]
    public async Task GetOrder_finds_by_order_number_or_id_and_gives_null_for_an_unknown_one()
    {
        var saved = await _mediator.Send(NewOrder());

        var byNumber = await _mediator.Send(new GetOrderQuery { ApplicationId = AppId, OrderNumber = "SO-1001" });
        var byId = await _mediator.Send(new GetOrderQuery { ApplicationId = AppId, OrderId = saved.Id });

        Assert.Equal(saved.Id, byNumber.Id);
        Assert.Equal("SO-1001", byId.OrderNumber);
        Assert.Null(await _mediator.Send(new GetOrderQuery { ApplicationId = AppId, OrderNumber = "SO-404" }));
        // The order exists, but under AppId; the in-memory store keeps a separate list per
        // application id, so a new application id finds nothing.
        Assert.Null(await _mediator.Send(new GetOrderQuery { ApplicationId = Guid.NewGuid(), OrderId = saved.Id }));
    }

    [Fact]
    public async Task SaveForm_adds_a_form_to_the_order()
    {
        var order = await _mediator.Send(NewOrder());
        var formId = Guid.NewGuid();

        var dto = await _mediator.Send(new OrderFormSaveCommand { ApplicationId = AppId, Actor = new RequestUser(), OrderId = order.Id, OrderFormId = formId, Name = "Return", Total = 12.5m });

        Assert.Equal(formId, dto.OrderFormId);
        Assert.Equal("Return", dto.Name);
        Assert.Equal(12.5m, dto.Total);
        var reread = await _mediator.Send(new GetOrderQuery { ApplicationId = AppId, OrderId = order.Id });
        // NewOrder saved one form, and formId differs from FormId, so the store adds rather than
        // replaces: 1 + 1 = 2.
        Assert.Equal(2, reread.OrderForms.Count());
    }

    [Fact]
    public async Task SavePayment_adds_a_payment_to_the_form()
    {
        var order = await _mediator.Send(NewOrder());
        var paymentId = Guid.NewGuid();

        // Must target the FormId that NewOrder saved; the in-memory service throws
        // InvalidOperationException for a form id the order does not have.
        var dto = await _mediator.Send(new OrderPaymentSaveCommand { ApplicationId = AppId, Actor = new RequestUser(), OrderId = order.Id, OrderFormId = FormId, PaymentId = paymentId, Amount = 7.5f, BillingAddressId = BillingId });

        Assert.Equal(paymentId, dto.PaymentId);
        Assert.Equal(7.5f, dto.Amount);
        // The command holds a Guid, but the DTO holds a string expected to equal Guid.ToString(),
        // the lower-case hyphenated form.
        Assert.Equal(BillingId.ToString(), dto.BillingAddressId);
        var reread = await _mediator.Send(new GetOrderQuery { ApplicationId = AppId, OrderId = order.Id });
        // NewOrder gave the form one payment, and the new PaymentId is distinct, so the form now
        // holds 2.
        Assert.Equal(2, ((OrderForm)reread.OrderForms.Single()).Payments.Count());
    }

    [Fact]
    public async Task SaveLineItem_adds_a_line_item_to_the_form()
    {
        var order = await _mediator.Send(NewOrder());

        var dto = await _mediator.Send(new OrderLineItemSaveCommand { ApplicationId = AppId, Actor = new RequestUser(), OrderId = order.Id, OrderFormId = FormId, LineItemId = Guid.NewGuid(), ItemId = "LP-3", Quantity = 3 });

        Assert.Equal("LP-3", dto.ItemId);
        Assert.Equal(3, dto.Quantity);
        var reread = await _mediator.Send(new GetOrderQuery { ApplicationId = AppId, OrderId = order.Id });
        var lineItems = ((OrderForm)reread.OrderForms.Single()).LineItems.Cast<OrderLineItem>();
        // This checks content rather than count, so it does not depend on how many line items
        // NewOrder put on the form.
        Assert.Contains(lineItems, x => x.ItemId == "LP-3" && x.Quantity == 3);
    }

    [Fact]
    public async Task SaveAddress_adds_an_address_to_the_order()
    {
        var order = await _mediator.Send(NewOrder());
        var addressId = Guid.NewGuid();

        var dto = await _mediator.Send(new OrderAddressSaveCommand { ApplicationId = AppId, Actor = new RequestUser(), OrderId = order.Id, OrderAddressId = addressId, Name = "Office", FirstName = "Ana", LastName = "Lee", Street = "Main St" });

        Assert.Equal(addressId, dto.OrderAddressId);
        Assert.Equal("Main St", dto.Street);
        var reread = await _mediator.Send(new GetOrderQuery { ApplicationId = AppId, OrderId = order.Id });
        // The stored order already holds NewOrder's three addresses, so this checks only that the
        // new id is present with its name.
        Assert.Contains(reread.Addresses, x => x.OrderAddressId == addressId && x.Name == "Office");
    }

    [Fact]
    public void Validators_refuse_a_command_with_no_Actor_and_pass_one_with_an_Actor()
    {
        var checks = new (IValidator Validator, BaseOrderCommand Command)[]
        {
            (new OrderSaveCommandValidator(), new OrderSaveCommand()),
            (new OrderFormSaveCommandValidator(), new OrderFormSaveCommand()),
            (new OrderPaymentSaveCommandValidator(), new OrderPaymentSaveCommand()),
            (new OrderLineItemSaveCommandValidator(), new OrderLineItemSaveCommand()),
            (new OrderAddressSaveCommandValidator(), new OrderAddressSaveCommand()),
        };
        foreach (var (validator, command) in checks)
        {
            var context = new ValidationContext<object>(command);
            // Exactly one error is expected, on Actor, so no other rule in these validators may
            // fail on a bare command.
            var refusal = Assert.Single(validator.Validate(context).Errors);
            Assert.Equal(nameof(BaseOrderCommand.Actor), refusal.PropertyName);
            // The same instance is reused with only Actor filled in, and that alone must be enough
            // to pass.
            command.Actor = new RequestUser();
            Assert.True(validator.Validate(new ValidationContext<object>(command)).IsValid);
        }
    }
}
