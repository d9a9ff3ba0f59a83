/*
 * Holds one order address as a flat data object. It carries the order and address ids, the parts
 * of a person's name, two address lines, an email and an organization. It then holds a country,
 * state, province, district and ward hierarchy, where most levels have both a code and a display
 * name, plus a street and a list of metadata values. It implements the shared order-address
 * interface, so code typed against that interface can take or return it. The StringLength caps
 * apply only where data-annotation validation is run.
 */
using GALREVAN.BaseOrderService.Business.Mapper;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GALREVAN.BaseOrderService.Business;

namespace GALREVAN.BaseOrder.Domain
{
    public class OrderAddressDto: GALREVAN.Framework.Entities.BaseApplicationEntity, GALREVAN.BaseService.Entities.Interfaces.IOrderAddress, GALREVAN.Framework.Entities.Interfaces.IApplicationEntity, GALREVAN.Framework.Entities.Metadata.IMetadataContentObjs
    {
        public virtual Guid OrderId { get; set; }
        public virtual Guid OrderAddressId { get; set; }
        /// <summary>
        /// Unlike the other text members, Name has no length cap.
        /// </summary>
        public string Name { get; set; }
        [StringLength(50)]
        public string FirstName { get; set; }
        [StringLength(50)]
        public string LastName { get; set; }
        [StringLength(200)]
        public string Line1 { get; set; }
        [StringLength(200)]
        public string Line2 { get; set; }
        [StringLength(100)]
        public string Email { get; set; }
        [StringLength(100)]
        public string Organization { get; set; }
        /// <summary>
        /// CountryId and StateId are nullable, so an address can exist without a linked country or
        /// state record.
        /// </summary>
        public Guid? CountryId { get; set; }
        [StringLength(5)]
        public string CountryCode { get; set; }
        [StringLength(100)]
        public string CountryName { get; set; }
        public Guid? StateId { get; set; }
        [StringLength(50)]
        public string Province { get; set; }
        [StringLength(50)]
        public string ProvinceName { get; set; }

        [StringLength(50)]
        public string District { get; set; }
        [StringLength(100)]
        public string DistrictName { get; set; }
        [StringLength(50)]
        public string Ward { get; set; }
        [StringLength(100)]
        public string WardName { get; set; }
        [StringLength(200)]
        public string Street { get; set; }
        public List<GALREVAN.Framework.Entities.Metadata.MetadataValue> MetadataContentObjs { get; set; }
    }
}
