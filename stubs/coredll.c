/* Plain native stand-in for the Pocket PC display driver reached through coredll.dll (a device
 * this machine does not have). It exports the calls Video.PowerOff makes and reports the power
 * state that was asked for on stderr. Built by the build into libcoredll.so beside the exe. */
#include <stdio.h>
#include <string.h>

#define SETPOWERMANAGEMENT 6147

static int screen_dc;

void *GetDC(void *hwnd) { return &screen_dc; }

int ReleaseDC(void *hwnd, void *hdc) { return 1; }

int ExtEscape(void *hdc, int escape, int cbInput, const char *input, int cbOutput, char *output)
{
	unsigned int vpm[3]; /* Length, DPMSVersion, PowerState */
	if (escape != SETPOWERMANAGEMENT || cbInput < (int)sizeof(vpm)) return -1;
	memcpy(vpm, input, sizeof(vpm));
	fprintf(stderr, "coredll stand-in: video power state %u\n", vpm[2]);
	return 1;
}
