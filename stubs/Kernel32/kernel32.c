/* A stand-in for the two Win32 ini calls of KERNEL32.dll that 003_WinApp/src/IniSettings/IniFile.cs
 * makes through DllImport: GetPrivateProfileString and WritePrivateProfileString. Linux has no
 * kernel32, so this library really reads and writes the Windows-style ini file
 * ([section] lines, key=value lines, ';' comments). Names of sections and keys match without
 * regard to case, and the first matching section is the one used.
 * Build: gcc -shared -fPIC -O2 -o libKERNEL32.dll.so kernel32.c   (see Kernel32.targets)
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Reads the whole file into a NUL-terminated buffer. A missing file gives an empty one. */
static char *slurp(const char *path, size_t *len)
{
    char *buf = NULL;
    long n = 0;
    FILE *f = path ? fopen(path, "rb") : NULL;
    if (f && fseek(f, 0, SEEK_END) == 0 && (n = ftell(f)) > 0 && fseek(f, 0, SEEK_SET) == 0) {
        buf = malloc((size_t)n + 1);
        if (buf) n = (long)fread(buf, 1, (size_t)n, f);
    }
    if (f) fclose(f);
    if (!buf) { buf = malloc(1); n = 0; }
    if (buf) buf[n] = 0;
    *len = (size_t)n;
    return buf;
}

static int blank(char c) { return c == ' ' || c == '\t'; }

/* True when [s, e) is name, ignoring case. */
static int same(const char *s, const char *e, const char *name)
{
    size_t n = strlen(name);
    return (size_t)(e - s) == n && strncasecmp(s, name, n) == 0;
}

/* Where things are in the file (offsets into the buffer); -1 means not found. */
struct ini_pos {
    long sec;      /* start of the section's [header] line */
    long sec_end;  /* start of the next [header] line, or the file's length */
    long after;    /* end of the last non-blank line of the section, line break included */
    long key;      /* start of the key's line */
    long key_end;  /* end of that line's text, before its line break */
    long key_next; /* start of the line after it */
    long val, val_end; /* the value, trimmed */
};

static void find(const char *buf, size_t len, const char *section, const char *key, struct ini_pos *p)
{
    size_t ls = 0;
    int in = 0;
    p->sec = p->sec_end = p->after = p->key = p->key_end = p->key_next = p->val = p->val_end = -1;
    while (ls < len) {
        const char *nl = memchr(buf + ls, '\n', len - ls);
        size_t next = nl ? (size_t)(nl - buf) + 1 : len;
        size_t ce = nl ? (size_t)(nl - buf) : len;
        const char *s = buf + ls, *e;
        if (ce > ls && buf[ce - 1] == '\r') ce--;
        e = buf + ce;
        while (s < e && blank(*s)) s++;
        while (e > s && blank(e[-1])) e--;
        if (s < e && *s == '[') {
            const char *close = memchr(s, ']', (size_t)(e - s));
            const char *n0 = s + 1, *n1 = close ? close : e;
            if (in) { p->sec_end = (long)ls; return; }
            while (n0 < n1 && blank(*n0)) n0++;
            while (n1 > n0 && blank(n1[-1])) n1--;
            if (same(n0, n1, section)) { in = 1; p->sec = (long)ls; p->after = (long)next; }
        } else if (in && s < e) {
            p->after = (long)next;
            const char *eq = memchr(s, '=', (size_t)(e - s));
            if (*s != ';' && eq && key && p->key < 0) {
                const char *k1 = eq, *v0 = eq + 1;
                while (k1 > s && blank(k1[-1])) k1--;
                while (v0 < e && blank(*v0)) v0++;
                if (same(s, k1, key)) {
                    p->key = (long)ls; p->key_end = (long)ce; p->key_next = (long)next;
                    p->val = (long)(v0 - buf); p->val_end = (long)(e - buf);
                }
            }
        }
        ls = next;
    }
    if (in) p->sec_end = (long)len;
}

/* Copies the key's value (or the default) into out, cut to size-1 chars and NUL-terminated, and
 * returns the number of chars copied. A value inside matching quotes loses the quotes, and a
 * default loses its trailing blanks, as Win32 does. */
unsigned int GetPrivateProfileString(const char *section, const char *key, const char *def,
                                     char *out, unsigned int size, const char *path)
{
    size_t len, n;
    struct ini_pos p;
    const char *v = def ? def : "";
    char *buf;
    if (!out || size == 0) return 0;
    n = strlen(v);
    while (n > 0 && blank(v[n - 1])) n--;
    buf = slurp(path, &len);
    if (buf && section && key) {
        find(buf, len, section, key, &p);
        if (p.key >= 0) {
            v = buf + p.val;
            n = (size_t)(p.val_end - p.val);
            if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) { v++; n -= 2; }
        }
    }
    if (n > size - 1) n = size - 1;
    memcpy(out, v, n);
    out[n] = 0;
    free(buf);
    return (unsigned int)n;
}

/* Sets key=value in the section: it replaces the key's line, or adds the key after the section's
 * last line, or adds the section with the key at the end of the file, which it creates if
 * missing. A NULL value deletes the key, and a NULL key deletes the whole section.
 * Returns non-zero on success. The caller declares the result as a C# long (64 bits), so long here. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    size_t len;
    long from, to;
    struct ini_pos p;
    char *line = NULL, *buf;
    const char *lead = "";
    int ok = 0;
    FILE *f;
    if (!section || !path || !(buf = slurp(path, &len))) return 0;
    find(buf, len, section, key, &p);
    if (!key || !value) {                       /* delete the section, or the key */
        if (!key && p.sec >= 0) { from = p.sec; to = p.sec_end; }
        else if (key && p.key >= 0) { from = p.key; to = p.key_next; }
        else { free(buf); return 1; }           /* nothing to delete */
    } else {
        size_t need = strlen(section) + strlen(key) + strlen(value) + 16;
        if (!(line = malloc(need))) { free(buf); return 0; }
        if (p.key >= 0) {                       /* replace the key's text, keep its line break */
            from = p.key; to = p.key_end;
            snprintf(line, need, "%s=%s", key, value);
        } else {
            from = to = p.sec >= 0 ? p.after : (long)len;
            if (from > 0 && buf[from - 1] != '\n') lead = "\r\n";
            if (p.sec >= 0) snprintf(line, need, "%s%s=%s\r\n", lead, key, value);
            else snprintf(line, need, "%s[%s]\r\n%s=%s\r\n", lead, section, key, value);
        }
    }
    f = fopen(path, "wb");
    if (f) {
        ok = fwrite(buf, 1, (size_t)from, f) == (size_t)from;
        if (line) ok = ok && fputs(line, f) >= 0;
        ok = ok && fwrite(buf + to, 1, len - (size_t)to, f) == len - (size_t)to;
        ok = (fclose(f) == 0) && ok;
    }
    free(line);
    free(buf);
    return ok;
}
