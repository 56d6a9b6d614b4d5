/*
 * Stand-in for MathType's API DLL (mt5.dll), which can't be had here; built with
 * gcc -shared -fPIC into libmt5.so beside the program, which Mono loads for [DllImport("mt5.dll")].
 * The conversion of MathType's own equation data is not rebuilt: the equation's TeX text is put on
 * the clipboard by the Word stand-in's Field.Copy, and a conversion from the clipboard to the
 * clipboard as text leaves that text as it is.
 */
#include <string.h>

#define mtOK 0
#define mtxfmCLIPBOARD -2
#define mtxfmTEXT 7

#pragma pack(push, 2)
/** Bounds of an equation (MathType's RECT). */
typedef struct { int left, top, right, bottom; } MTRECT;
/** Dimensions of a converted equation. */
typedef struct { int baseline; MTRECT bounds; } MTAPI_DIMS;
#pragma pack(pop)

/** Name of the translator set by MTXFormSetTranslator. */
static char translator[1024];

/** Starts the API. */
int MTInitAPI(int options, int timeout)
{
	return mtOK;
}

/** Ends the API. */
int MTTermAPI(void)
{
	return mtOK;
}

/** Keeps the translator's name. */
int MTXFormSetTranslator(int options, const char *transName)
{
	strncpy(translator, transName ? transName : "", sizeof translator - 1);
	return mtOK;
}

/** Kind of MathType equation on the clipboard: 0, none, since the clipboard holds text. */
int MTEquationOnClipboard(void)
{
	return 0;
}

/**
 * Converts an equation. From the clipboard to the clipboard as text the clipboard's text already is
 * the translation and stays as it is; any other conversion needs MathType's data and fails (-1).
 */
int MTXFormEqn(int src, int srcFmt, const char *srcData, int srcDataLen, int dst, int dstFmt,
	const char *dstData, int dstDataLen, const char *dstPath, MTAPI_DIMS dims)
{
	if (src == mtxfmCLIPBOARD && dst == mtxfmCLIPBOARD && dstFmt == mtxfmTEXT)
	{
		return mtOK;
	}
	return -1;
}
