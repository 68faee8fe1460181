// Stand-in: shared contracts of the data services (Common), written from the web application's calls.
namespace Jalbeno.WCF.Common.Contracts.DataContracts
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.Drawing;
	using System.Runtime.Serialization;

	[DataContract()]
	public class Period
	{
		[DataMember()]
		public DateTime Start { get; set; }

		[DataMember()]
		public DateTime End { get; set; }
	}

	[DataContract()]
	public class Season
	{
		[DataMember()]
		public int SeasonId { get; set; }

		[DataMember()]
		public string Name { get; set; }

		[DataMember()]
		public Period Period { get; set; }
	}

	[DataContract()]
	public class OperationResult
	{
		[DataMember()]
		public bool Success { get; set; }

		[DataMember()]
		public string Message { get; set; }
	}

	/// <summary>Detail of a FaultException&lt;ServiceException&gt;.</summary>
	[DataContract()]
	public class ServiceException
	{
		[DataMember()]
		public string Message { get; set; }
	}

	[DataContract]
	public enum PrintFileFormat
	{
		[EnumMember]
		[Display(Name = "HTML")]
		Html = 0,
		[EnumMember]
		[Display(Name = "PDF")]
		Pdf = 1,
	}

	/// <summary>Header of every response that carries a created file as its body stream.</summary>
	[DataContract()]
	public class CreateFileResultMetaData
	{
		[DataMember()]
		public OperationResult OperationResult { get; set; }

		[DataMember()]
		public FileMetaData FileMetaData { get; set; }
	}

	[DataContract()]
	public class FileMetaData
	{
		/// <summary>MIME type of the file.</summary>
		[DataMember()]
		public string FileType { get; set; }

		[DataMember()]
		public string FileName { get; set; }
	}

	/// <summary>
	/// Colors travel as ARGB ints (Color does not serialize well); ForeColor and BackColor are read
	/// from them. ARGB 0 is an empty color.
	/// </summary>
	[DataContract()]
	public class FontStyleAndColor
	{
		[DataMember()]
		public FontStyle FontStyle { get; set; }

		[DataMember()]
		public int ForeColorArgb { get; set; }

		[DataMember()]
		public int BackColorArgb { get; set; }

		public Color ForeColor
		{
			get => Color.FromArgb(ForeColorArgb);
			set => ForeColorArgb = value.ToArgb();
		}

		public Color BackColor
		{
			get => Color.FromArgb(BackColorArgb);
			set => BackColorArgb = value.ToArgb();
		}
	}

	[DataContract()]
	public class YearMonth
	{
		[DataMember()]
		public int Year { get; set; }

		[DataMember()]
		public Month Month { get; set; }
	}

	/// <summary>Zero-based: January is 0.</summary>
	[DataContract]
	public enum Month
	{
		[EnumMember]
		January = 0,
		[EnumMember]
		February = 1,
		[EnumMember]
		March = 2,
		[EnumMember]
		April = 3,
		[EnumMember]
		May = 4,
		[EnumMember]
		June = 5,
		[EnumMember]
		July = 6,
		[EnumMember]
		August = 7,
		[EnumMember]
		September = 8,
		[EnumMember]
		October = 9,
		[EnumMember]
		November = 10,
		[EnumMember]
		December = 11,
	}
}
