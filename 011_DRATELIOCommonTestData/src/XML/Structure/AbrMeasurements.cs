/*
 * Summarizes an array of auditory brainstem response records, the only state this type stores,
 * into one XML sequence element. Ear side, overall result and duration are worked out from that
 * array each time they are read, and Merge grows it by appending another set's records. Because
 * those summary properties are get-only, XmlSerializer does not write them, so only the record
 * array reaches the XML.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Abr;

namespace DRATELIO.Common.TestData.XML.Structure
{
	[XmlType("AbrSequence")]
	public class AbrMeasurements : Measurements, IAbrMeasurements
	{
		public AbrMeasurements() { }

		/// <summary>
		/// Every record on the same side gives that side, for example Left, Left gives Left, while
		/// Left, Right gives Binaural; a null or empty list gives Undefined.
		/// </summary>
		public EarSide EarSide
		{
			get
			{
				if (AuditoryBrainstemResponseList?.Any() == true)
				{
					var firstEarSide = AuditoryBrainstemResponseList.First().EarSide;

					return AuditoryBrainstemResponseList.Any(abr => abr.EarSide != firstEarSide) ? EarSide.Binaural : firstEarSide;
				}

				return EarSide.Undefined;
			}
		}

		[XmlIgnore]
		public bool? ShowsEarSidesInterchanged => null;

		/// <summary>
		/// Incomplete takes precedence over everything else, then Pass only if every record passed,
		/// otherwise Fail; for example Pass, Fail, Incomplete gives Incomplete and Pass, Fail gives
		/// Fail.
		/// </summary>
		public MeasurementStatus Result
		{
			get
			{
				if (AuditoryBrainstemResponseList?.Any() == true)
				{
					if (AuditoryBrainstemResponseList.Any(abr => abr.Result == MeasurementStatus.Incomplete)) return MeasurementStatus.Incomplete;

					if (AuditoryBrainstemResponseList.All(abr => abr.Result == MeasurementStatus.Pass)) return MeasurementStatus.Pass;

					return MeasurementStatus.Fail;
				}

				return MeasurementStatus.Undefined;
			}
		}

		/// <summary>
		/// Takes the longest single record rather than a sum, so durations 30 and 45 give 45; no
		/// records give 0.
		/// </summary>
		public int Duration => AuditoryBrainstemResponseList?.Any() == true ? AuditoryBrainstemResponseList.Max(abr => abr.Duration) : 0;

		public AuditoryBrainstemResponse[] AuditoryBrainstemResponseList { get; set; }

		[XmlIgnore]
		public IEnumerable<AuditoryBrainstemResponse> AuditoryBrainstemResponses => AuditoryBrainstemResponseList;

		public bool HasData<T>() where T : IMeasurements => this is T && AuditoryBrainstemResponseList?.Any() == true;

		public bool HasData<T>(EarSide earSide) where T : IMeasurements
		{
			// Both needs at least one Right record and at least one Left record.
			if (earSide == EarSide.Both)
			{
				return HasData<T>(EarSide.Right) && HasData<T>(EarSide.Left);
			}

			return this is T && AuditoryBrainstemResponseList?.Any(abr => abr.EarSide == earSide) == true;
		}

		public void Merge(IMeasurements measurements)
		{
			if (!(measurements is IAbrMeasurements abrMeasurements))
				throw new NotImplementedException("You cannot merge measurements of the same type different from IAbrMeasurements.");

			// A null own list counts as empty, and records are appended as they are with no
			// removal of duplicates.
			if (abrMeasurements.AuditoryBrainstemResponses != null)
				AuditoryBrainstemResponseList = (AuditoryBrainstemResponseList ?? Array.Empty<AuditoryBrainstemResponse>()).Concat(abrMeasurements.AuditoryBrainstemResponses).ToArray();
		}

		public void UpdateFrom(IDeviceConfiguration deviceConfiguration)
		{
			throw new NotSupportedException();
		}
	}
}
