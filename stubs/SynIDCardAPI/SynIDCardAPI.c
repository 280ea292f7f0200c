/*
 * Stand-in for the ID-card reader's library (SynIDCardAPI): the exports the client calls. There
 * is no device: the "card" on the reader is a text file, named by the environment variable
 * SYNIDCARD_FILE or idcard.txt in the current folder, one field a line (UTF-8): name, sex code,
 * nation code, birth date, address, ID number, issuing office, valid from, valid to. With no file
 * there is no reader.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#ifdef _WIN32
#define EXPORT __declspec(dllexport) __stdcall
#else
#define EXPORT __attribute__((visibility("default")))
#endif

#define PORT 1001
#define FIELDS 9

/* IDCardData as the client marshals it: fixed-width ANSI strings */
typedef struct {
    char Name[32]; char Sex[4]; char Nation[20]; char Born[10]; char Address[72];
    char IDCardNo[20]; char GrantDept[32]; char UserLifeBegin[10]; char UserLifeEnd[10];
} IDCardData;

static const int Widths[FIELDS] = { 32, 4, 20, 10, 72, 20, 32, 10, 10 };
/* widths of the fields in the basic message, in UTF-16 characters */
static const int BaseWidths[FIELDS] = { 15, 1, 2, 8, 35, 18, 15, 8, 8 };

static const char *card_file(void)
{
    const char *file = getenv("SYNIDCARD_FILE");
    return file && *file ? file : "idcard.txt";
}

/* reads the card's fields; returns 0 when there is no card */
static int read_card(char fields[FIELDS][128])
{
    FILE *f = fopen(card_file(), "r");
    if (!f) return 0;
    int n = 0;
    while (n < FIELDS && fgets(fields[n], 128, f)) {
        fields[n][strcspn(fields[n], "\r\n")] = 0;
        n++;
    }
    fclose(f);
    return n == FIELDS;
}

EXPORT int32_t Syn_FindReader(void)
{
    FILE *f = fopen(card_file(), "r");
    if (!f) return 0;
    fclose(f);
    return PORT;
}

EXPORT int32_t Syn_OpenPort(int32_t port) { return port == PORT ? 0 : -1; }
EXPORT int32_t Syn_ClosePort(int32_t port) { return 0; }
EXPORT int32_t Syn_SetMaxRFByte(int32_t port, uint8_t max, int32_t open) { return port == PORT ? 0 : -1; }
EXPORT int32_t Syn_StartFindIDCard(int32_t port, uint8_t *iin, int32_t open) { char f[FIELDS][128]; return read_card(f) ? 0 : -1; }
EXPORT int32_t Syn_SelectIDCard(int32_t port, uint8_t *sn, int32_t open) { char f[FIELDS][128]; return read_card(f) ? 0 : -1; }

EXPORT int32_t Syn_ReadMsg(int32_t port, int32_t open, IDCardData *card)
{
    char fields[FIELDS][128];
    if (!read_card(fields)) return -1;
    char *out = (char *)card;
    for (int i = 0; i < FIELDS; i++) {
        memset(out, 0, Widths[i]);
        strncpy(out, fields[i], Widths[i] - 1);
        out += Widths[i];
    }
    return 0;
}

/* decodes one UTF-8 character into UTF-16 (characters outside the basic plane are not on cards) */
static const char *utf8_next(const char *s, uint16_t *c)
{
    unsigned char b = (unsigned char)*s;
    if (b < 0x80) { *c = b; return s + 1; }
    if ((b & 0xE0) == 0xC0) { *c = ((b & 0x1F) << 6) | (s[1] & 0x3F); return s + 2; }
    *c = ((b & 0x0F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F);
    return s + 3;
}

/* the basic message: the fields as fixed-width UTF-16 text, padded with spaces */
EXPORT int32_t Syn_ReadBaseMsg(int32_t port, uint16_t *chMsg, uint32_t *chLen, uint8_t *phMsg, uint32_t *phLen, int32_t open)
{
    char fields[FIELDS][128];
    if (!read_card(fields)) return -1;
    uint16_t *out = chMsg;
    for (int i = 0; i < FIELDS; i++) {
        const char *s = fields[i];
        for (int k = 0; k < BaseWidths[i]; k++) {
            uint16_t c = ' ';
            if (*s) s = utf8_next(s, &c);
            *out++ = c;
        }
    }
    *out = 0;
    *chLen = (uint32_t)((out - chMsg) * 2);
    *phLen = 0;
    return 0;
}
