/*
 * Request shape for one royalty fund detail line. It holds the author, a coefficient and an
 * amount, three classification ids each paired with a display name, a paid flag and a description.
 * It does no validation.
 */
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;
using System;

namespace GALREVAN.NewsMng.Business.Models
{
	public class RoyaltyFundDetailUpdateRequestModel
	{
		public Guid Id { get; set; }

		public Author Author { get; set; }
		public double RoyaltyCoefficient { get; set; }
		public double TotalAmount { get; set; }


		/// <summary>
		/// Loại nhuận bút
		/// </summary>
		public Guid RoyaltyTypeId { get; set; }
		public string RoyaltyTypeName { get; set; }


		/// <summary>
		/// Loại định mức
		/// </summary>
		public Guid StandardRoyaltyTypeId { get; set; }
		public string StandardRoyaltyTypeName { get; set; }

		/// <summary>
		/// Nhóm bộ phận
		/// </summary>
		public Guid DepartmentGroupId { get; set; }

		public string DepartmentGroupName { get; set; }

		public bool IsPaid { get; set; }
		public string Description { get; set; }
	}
}
