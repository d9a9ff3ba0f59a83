/*
 * Converts order save commands into business order objects, and business order objects back into
 * DTOs, using AutoMapper configurations that are built afresh inside every public call and every
 * collection helper. For an order group command, the helpers turn its address and form lists into
 * entity lists, and each form fills its line items and payments through the line-item and payment
 * helpers. On the way out, the order's supplier, customer and billing addresses are picked from
 * its address list by matching a stored id or name. Each public method runs the mapping on the
 * thread pool through Task.Run and returns that task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using GALREVAN.BaseOrderService.Business;
using GALREVAN.BaseService.Entities.Interfaces;
using AutoMapper;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Common;
using GALREVAN.BaseOrderService.Business.Mapper;

namespace GALREVAN.BaseOrder.Domain
{
    public  class OrderDtoMapper: IOrderDtoMapper
    {
        /// <summary>
        /// Builds the order mapper on the calling thread, then maps the command to an OrderGroup on
        /// the thread pool.
        /// </summary>
        public Task<GALREVAN.BaseOrderService.Business.OrderGroup> MappingCommandToOrderGroup(OrderSaveCommand command)
        {
            var mapper = Mapper();
            return Task.Run(() => mapper.Map<OrderSaveCommand, OrderGroup>(command));
        }

        /// <summary>
        /// Reuses the same mapper setup in the other direction; the DTO's three address properties
        /// are filled by the lookup helpers below, not by name matching.
        /// </summary>
        public Task<OrderDto> MappingResponseToDto(GALREVAN.BaseOrderService.Business.OrderGroup orderGroup)
        {
            var mapper = Mapper();
            return Task.Run(() => mapper.Map<OrderGroup, OrderDto>(orderGroup));
        }
        /// <summary>
        /// Wraps the single command in a one-element array so the list helper, with its nested
        /// line-item and payment mapping, can be reused; FirstOrDefault then takes the one mapped
        /// form back out.
        /// </summary>
        public async Task<GALREVAN.BaseOrderService.Business.OrderForm> MappingCommandToOrderForm(OrderFormSaveCommand command)
        {
            var forms =  await Task.Run(() => {

                 return  MappingOrderForms(new[] {command });
            });
           
            return forms.FirstOrDefault();


        }
        public async Task<OrderFormDto> MappingResponseOrderFormToDto(OrderForm form)
        {
            // A standalone configuration with no custom member rules; MemberList.None turns off
            // AutoMapper's check that every member is mapped, so unmatched destination properties
            // keep their defaults.
            var config = new MapperConfiguration(cfg  =>
            {
                cfg.AllowNullCollections = true;
                cfg.AllowNullDestinationValues = true;
                cfg.CreateMap<OrderForm, OrderFormDto>(MemberList.None);

            });
            var mapper = config.CreateMapper();

            return await Task.Run(() => {

                return mapper.Map<OrderForm, OrderFormDto>(form);
            });
        }

        /// <summary>
        /// Mirrors MappingCommandToOrderForm for a single payment, reusing the payment list helper.
        /// </summary>
        public async Task<GALREVAN.BaseOrderService.Business.OrderPayment> MappingCommandToOrderPayment(OrderPaymentSaveCommand command)
        {
            var payments = await Task.Run(() => {

                return MappingOrderPayments(new[] { command });
            });

            return payments.FirstOrDefault();
        }

        /// <summary>
        /// Like the form response, the payment is copied by matching member names only.
        /// </summary>
        public async Task<OrderPaymentDto> MappingResponseOrderPaymentToDto(OrderPayment payment)
        {
            var config = new MapperConfiguration(cfg =>
            {
                cfg.AllowNullCollections = true;
                cfg.AllowNullDestinationValues = true;
                cfg.CreateMap<OrderPayment, OrderPaymentDto>(MemberList.None);

            });
            var mapper = config.CreateMapper();

            return await Task.Run(() => {

                return mapper.Map<OrderPayment, OrderPaymentDto>(payment);
            });
        }

        /// <summary>
        /// Creates a new configuration holding both order-level maps each time it is called; the
        /// custom member rules call the private helpers of this class, so those helpers run during
        /// Map, not here.
        /// </summary>
        private IMapper Mapper() {

            var config = new MapperConfiguration(cfg =>
            {
                // AllowNullCollections keeps a null source collection null instead of turning it
                // into an empty one.
                cfg.AllowNullCollections = true;
                cfg.AllowNullDestinationValues = true;
                // The supplier address uses SupplierAddressId, the customer address uses
                // CustomerAddressId, and the billing address uses the first form's
                // BillingAddressId; each one is looked up in the group's Addresses.
                cfg.CreateMap<OrderGroup, OrderDto>(MemberList.None)
                .ForMember(
                        dest => dest.SupplierAddress,
                        expression => expression.MapFrom(src => MappingSupplierAddress(src.SupplierAddressId, src.Addresses)))
                .ForMember(
                        dest => dest.CustomerAddress,
                        expression => expression.MapFrom(src => MappingCustomerAddress(src)))
                .ForMember(
                        dest => dest.BillingAddress,
                        expression => expression.MapFrom(src => MappingBillingAddress(src)));

                // When the command has no Id, one is derived from Type followed by OrderNumber, so
                // Type "Sales" and OrderNumber "1001" pass "Sales1001" to GenerateGuidFromString.
                // An empty AddressId becomes a null CustomerAddressId, and any other value is
                // stored as its Guid string, which is what MappingCustomerAddress later compares.
                // Addresses and OrderForms are ignored, while AddressEntities and
                // OrderFormEntities are filled by the helpers.
                cfg.CreateMap<OrderSaveCommand, OrderGroup>(MemberList.None)
               .Ignore(dest => dest.Addresses)
               .Ignore(dest => dest.OrderForms)
               .ForMember(dest => dest.Id,
                    opt => opt.MapFrom(src => src.Id == Guid.Empty ? GuidUtils.GenerateGuidFromString(src.Type + src.OrderNumber) : src.Id))
               .ForMember(dest => dest.CustomerAddressId,
                    opt => opt.MapFrom(src => src.AddressId == Guid.Empty ? null : src.AddressId.ToString()))
               .ForMember(
                        dest => dest.AddressEntities,
                        expression => expression.MapFrom(src => MappingOrderAddresses(src.Addresses)))
               .ForMember(
                        dest => dest.OrderFormEntities,
                        expression => expression.MapFrom(src => MappingOrderForms(src.OrderForms)));
            });

            return config.CreateMapper();
        }

        /// <summary>
        /// Returns null when no customer address id is set; otherwise returns the first address
        /// whose id string or Name equals it, ignoring case. Because the id is a string, it can
        /// hold an address name as well as a Guid; Guids compare in Guid.ToString's hyphenated
        /// form.
        /// </summary>
        private BaseService.Entities.Interfaces.IOrderAddress MappingCustomerAddress(OrderGroup orderGroup)
        {
            var addresses = orderGroup.Addresses;
            var customerAddressId = orderGroup.CustomerAddressId;
            if (string.IsNullOrEmpty(customerAddressId))
            {
                return null;
            }
            //find Id or name

            return addresses.FirstOrDefault(x => x.OrderAddressId.ToString().Equals(customerAddressId, StringComparison.OrdinalIgnoreCase)
                                              || x.Name.Equals(customerAddressId, StringComparison.OrdinalIgnoreCase));
        }

        private BaseService.Entities.Interfaces.IOrderAddress MappingBillingAddress(OrderGroup orderGroup)
        {
            var addresses = orderGroup.Addresses;
            // The billing id lives on the first order form; with no form the null-conditional
            // gives null, and no address is returned.
            var billingAddressId = orderGroup.GetFirstForm()?.BillingAddressId;
            if (string.IsNullOrEmpty(billingAddressId))
            {
                return null;
            }
            //find Id or name
            return addresses.FirstOrDefault(x => x.OrderAddressId.ToString().Equals(billingAddressId, StringComparison.OrdinalIgnoreCase)
                                              || x.Name.Equals(billingAddressId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Same id-or-name lookup as the customer address, but takes the id and the list directly.
        /// </summary>
        private BaseService.Entities.Interfaces.IOrderAddress MappingSupplierAddress(string supplierAddressId, IEnumerable<IOrderAddress> addresses)
        {
            if (string.IsNullOrEmpty(supplierAddressId))
            {
                return null;
            }
            //find Id or name
            return addresses.FirstOrDefault(x => x.OrderAddressId.ToString().Equals(supplierAddressId, StringComparison.OrdinalIgnoreCase)
                                              || x.Name.Equals(supplierAddressId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns an empty list, never null, when the input is null or empty; otherwise maps each
        /// address, in input order, with a one-map configuration created for this call.
        /// </summary>
        private IEnumerable<GALREVAN.BaseOrderService.Business.OrderAddress> MappingOrderAddresses(IEnumerable<OrderAddressSaveCommand> addresses)
        {
            var newAddresses = new List<GALREVAN.BaseOrderService.Business.OrderAddress>();
            if (addresses != null && addresses.Any())
            {
                var mapAddress = new MapperConfiguration(cfg =>
                {
                    cfg.AllowNullCollections = true;
                    cfg.AllowNullDestinationValues = true;
                    cfg.CreateMap<OrderAddressSaveCommand, GALREVAN.BaseOrderService.Business.OrderAddress>(MemberList.None);
                }).CreateMapper();
                foreach (var address in addresses)
                {
                    newAddresses.Add(
                        mapAddress.Map<OrderAddressSaveCommand, GALREVAN.BaseOrderService.Business.OrderAddress>(address));
                }
            }
            return newAddresses;
        }

        /// <summary>
        /// Maps forms the same way, but ignores LineItems and Payments and fills LineItemEntities
        /// and PaymentEntities from the two helpers below, so each form's children are mapped
        /// inside that form's Map call.
        /// </summary>
        private IEnumerable<GALREVAN.BaseOrderService.Business.OrderForm> MappingOrderForms(IEnumerable<OrderFormSaveCommand> forms)
        {
            var newForms = new List<GALREVAN.BaseOrderService.Business.OrderForm>();
            if (forms != null && forms.Any())
            {
                var mapForm = new MapperConfiguration(cfg =>
                {
                    cfg.AllowNullCollections = true;
                    cfg.AllowNullDestinationValues = true;
                    cfg.CreateMap<OrderFormSaveCommand, GALREVAN.BaseOrderService.Business.OrderForm>(MemberList.None)
                      .Ignore(dest => dest.LineItems)
                      .Ignore(dest => dest.Payments)
                      .ForMember(
                        dest => dest.LineItemEntities,
                        expression => expression.MapFrom(src => MappingOrderLineItems(src.LineItems)))
                      .ForMember(
                        dest => dest.PaymentEntities,
                        expression => expression.MapFrom(src => MappingOrderPayments(src.Payments)));
                }).CreateMapper();
                foreach (var form in forms)
                {
                    newForms.Add(
                        mapForm.Map<OrderFormSaveCommand, GALREVAN.BaseOrderService.Business.OrderForm>(form));
                }
            }
            return newForms;
        }

        /// <summary>
        /// Maps line items one by one, giving an empty list for null or empty input.
        /// </summary>
        private IEnumerable<GALREVAN.BaseOrderService.Business.OrderLineItem> MappingOrderLineItems(IEnumerable<OrderLineItemSaveCommand> lineitems)
        {
            var newLineItems = new List<GALREVAN.BaseOrderService.Business.OrderLineItem>();
            if (lineitems != null && lineitems.Any())
            {
                var map = new MapperConfiguration(cfg =>
                {
                    cfg.AllowNullCollections = true;
                    cfg.AllowNullDestinationValues = true;
                    cfg.CreateMap<OrderLineItemSaveCommand, GALREVAN.BaseOrderService.Business.OrderLineItem>(MemberList.None);
                }).CreateMapper();
                foreach (var item in lineitems)
                {
                    newLineItems.Add(
                        map.Map<OrderLineItemSaveCommand, GALREVAN.BaseOrderService.Business.OrderLineItem>(item));
                }
            }
            return newLineItems;
        }

        /// <summary>
        /// Same pattern for payments; MappingCommandToOrderPayment also calls it directly with a
        /// one-element array.
        /// </summary>
        private IEnumerable<GALREVAN.BaseOrderService.Business.OrderPayment> MappingOrderPayments(IEnumerable<OrderPaymentSaveCommand> payments)
        {
            var newPayments = new List<GALREVAN.BaseOrderService.Business.OrderPayment>();
            if (payments != null && payments.Any())
            {
                var map = new MapperConfiguration(cfg =>
                {
                    cfg.AllowNullCollections = true;
                    cfg.AllowNullDestinationValues = true;
                    cfg.CreateMap<OrderPaymentSaveCommand, GALREVAN.BaseOrderService.Business.OrderPayment>(MemberList.None);
                }).CreateMapper();
                foreach (var item in payments)
                {
                    newPayments.Add(
                        map.Map<OrderPaymentSaveCommand, GALREVAN.BaseOrderService.Business.OrderPayment>(item));
                }
            }
            return newPayments;
        }
    }
}
