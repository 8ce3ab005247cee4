/*
 * Stand-in for QpdCmp.dll, the Windows-only native half of the QPD flashing component. It keeps
 * the dialog callbacks the program registers (SetCallBack...) and lets the QPD stand-in
 * (QPDCMPLib.cs) call them back while it flashes, as the real component does.
 */
#include <stddef.h>

#define DIALOG_CANCEL 2

enum { ENTER_IMEI, REENTER_IMEI, REBUILD_NV, MODEL_NOT_MATCH, ENTER_SPC, REENTER_SPC, WARNING, DIALOGS };

static void *callbacks[DIALOGS];

void SetCallBackShowEnterImeiDialog(void *callback) { callbacks[ENTER_IMEI] = callback; }
void SetCallBackShowReEnterImeiDialog(void *callback) { callbacks[REENTER_IMEI] = callback; }
void SetCallBackShowReBuildNvDialog(void *callback) { callbacks[REBUILD_NV] = callback; }
void SetCallBackShowModelNotMatchDialog(void *callback) { callbacks[MODEL_NOT_MATCH] = callback; }
void SetCallBackShowEnterSpcDialog(void *callback) { callbacks[ENTER_SPC] = callback; }
void SetCallBackShowReEnterSpcDialog(void *callback) { callbacks[REENTER_SPC] = callback; }
void SetCallBackShowWarningDialog(void *callback) { callbacks[WARNING] = callback; }

/* Dialogs that hand back a text (IMEI, SPC) through the buffer. */
int CallTextInputDialog(int dialog, char *buffer, int size)
{
    int (*callback)(char *, int) = (int (*)(char *, int))callbacks[dialog];
    return callback ? callback(buffer, size) : DIALOG_CANCEL;
}

int CallReBuildNvDialog(const char *imei)
{
    int (*callback)(const char *) = (int (*)(const char *))callbacks[REBUILD_NV];
    return callback ? callback(imei) : DIALOG_CANCEL;
}

int CallModelNotMatchDialog(void)
{
    int (*callback)(void) = (int (*)(void))callbacks[MODEL_NOT_MATCH];
    return callback ? callback() : DIALOG_CANCEL;
}

int CallWarningDialog(int caseId)
{
    int (*callback)(int) = (int (*)(int))callbacks[WARNING];
    return callback ? callback(caseId) : DIALOG_CANCEL;
}
