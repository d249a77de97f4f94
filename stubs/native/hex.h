/* Hex text and bytes, for the card readers' a_hex/hex_a (M1) and asc_hex/hex_asc (4442) */
#ifndef HEX_H
#define HEX_H

static int hexval(unsigned char c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    return 0;
}

/* len hex characters become len / 2 bytes */
static void to_bytes(const unsigned char *asc, unsigned char *hex, int len)
{
    int i;
    for (i = 0; i + 1 < len; i += 2)
        hex[i / 2] = (unsigned char)(hexval(asc[i]) << 4 | hexval(asc[i + 1]));
}

/* len bytes become 2 * len upper-case hex characters (no terminator) */
static void to_hex(const unsigned char *hex, unsigned char *asc, int len)
{
    static const char digits[] = "0123456789ABCDEF";
    int i;
    for (i = 0; i < len; i++)
    {
        asc[2 * i] = digits[hex[i] >> 4];
        asc[2 * i + 1] = digits[hex[i] & 15];
    }
}

#endif
