/*
 * Declares the constants and structures used with the MathType interface: data format codes, data
 * source or destination codes, launch modes, translator flag bits, and a rectangle and dimensions
 * record. The structures use sequential layout with 2-byte packing. Warning 649 is turned off
 * around them because their fields are never assigned in managed code.
 */
#pragma warning disable 649
namespace WordToLatex.MathType
{
	using System.Runtime.InteropServices;

	internal enum DataFormat
	{
		mtxfmMTEF = 4,
		mtxfmHMTEF = 5,
		mtxfmPICT = 6,
		mtxfmTEXT = 7,
		mtxfmHTEXT = 8,
		mtxfmGIF = 9,
		mtxfmEPS_NONE = 10,
		mtxfmEPS_WMF = 11,
		mtxfmEPS_TIFF = 12
	}

	internal enum DataSrcDst
	{
		mtxfmPREVIOUS = -1,
		mtxfmCLIPBOARD = -2,
		mtxfmLOCAL = -3,
		mtxfmFILE = -4
	}

	internal enum InitApiEnum
	{
		mtinitLAUNCH_AS_NEEDED = 0,
		mtinitLAUNCH_NOW = 1
	}

	internal enum SetTranslatorEnum
	{
		mtxfmTRANSL_INC_NONE = 0x0000,
		mtxfmTRANSL_INC_NAME = 0x0001,
		mtxfmTRANSL_INC_DATA = 0x0002,
		mtxfmTRANSL_INC_MTDEFAULT = 0x0004,
		/// <summary>
		/// Each translator value is a separate bit, so they can be combined with bitwise OR; NONE
		/// is zero.
		/// </summary>
		mtxfmTRANSL_INC_CLIPBOARD_EXTRA = 0x0008
	};

	/// <summary>
  /// MathType.WLMathTypeRECT struct wrapper.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack=2, CharSet=CharSet.Ansi)]
  internal struct WLMathTypeRECT
  {
      public int left;
      public int top;
      public int right;
      public int bottom;
  }
  /// <summary>
  /// MathType.WLMathTypeMTAPI_DIMS struct wrapper.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack=2, CharSet=CharSet.Ansi)]
  internal struct WLMathTypeMTAPI_DIMS
  {
    /// <summary>
    /// With Pack=2 and only int fields, baseline is followed directly by the four RECT ints, 20
    /// bytes in all.
    /// </summary>
    public int baseline;
    public WLMathTypeRECT bounds;
  }
}
#pragma warning restore 649
