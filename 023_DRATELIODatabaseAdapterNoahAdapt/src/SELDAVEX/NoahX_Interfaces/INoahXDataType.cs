/*
 * Identifies a kind of stored data by a short code, a short format and an int format extension,
 * used as query filters. Copy makes an independent object, while Set overwrites this object's three
 * values from another one.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
	using System;

	/// <summary>
	/// A INoahDataType object is used in queries to specify datatype filters.
	/// </summary>
	public interface INoahXDataType
	{
		/// <summary>
		/// The main identification of the data type. A scalar within the format range or -1 for wildcard.
		/// </summary>
		short Code
		{
			get;
			set;
		}

		/// <summary>
		/// The format to be used. I.e. 01 v10 or 02 v10 & v11. Defaults to -1 i.e. wildcard.
		/// </summary>
		short Format
		{
			get;
			set;
		}

		/// <summary>
		/// Format extension, normally used by device types and is manufacturer, manufacturers device type, software version dependent:
		/// ReftypCode - ReftypCode proper is the higher 16 bits, so to get the real reftyp multiply by 65536.
		/// Format - Format are the msb ushorts in some data types.
		/// FormatExt - FormatExt is the lsb ushorts in some data types.
		/// </summary>
		int FormatExt
		{
			// Example of the rule below: a reftyp code of 1 placed in the higher 16 bits reads as
			// 1 × 65536 = 65536.
			get;
			set;
		}

		/// <summary>
		/// Index of this datatype in the collection.
		/// </summary>
		int Index
		{
			get;
		}

		/// <summary>
		/// This property returns the parent collection of the datatype.
		/// </summary>
		object Parent
		{
			get;
		}

		/// <summary>
		/// Copies this datatype.
		/// </summary>
		/// <returns>
		/// Returns a new IDataType object.
		/// </returns>
		INoahXDataType Copy();

		/// <summary>
		/// Set the properties in this instance of IDataType to reflect the properties in pDataType.
		/// </summary>
		/// <param name="pDataType"></param>
		void Set(INoahXDataType pDataType);
	}
}
