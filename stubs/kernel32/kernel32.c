/*
 * Stand-in for the INI functions of kernel32.dll, the Windows API that TORDEREL.DMS.Base.IniFile
 * calls (GetPrivateProfileString, GetPrivateProfileInt). Built as libkernel32.so by the
 * TORDEREL.BEDI.FileUpload project (gcc); the dllmap in TORDEREL.BEDI.FileUpload.dll.config
 * points Mono at it.
 * As on Windows: sections and keys are found without regard to case, blanks around names and
 * values are dropped, a value in matching quotes loses them, lines starting with ';' are comments.
 * The result is cut to the buffer size less one for the terminator, and the number of characters
 * copied is returned; a missing file, section or key copies the default. Strings come from Mono
 * as UTF-8, and the buffer size counts bytes, so a value is never cut inside a character.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define LINE_MAX_LEN 4096

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* Looks up section/key in the file; returns the value (in line) or NULL when not found. */
static const char *find_value(const char *section, const char *key, const char *file, char *line)
{
    FILE *f;
    int in_section = 0;
    if (file == NULL || (f = fopen(file, "r")) == NULL)
        return NULL;
    while (fgets(line, LINE_MAX_LEN, f) != NULL)
    {
        char *s = trim(line);
        char *eq;
        if (*s == ';' || *s == '\0')
            continue;
        if (*s == '[')
        {
            char *close = strchr(s, ']');
            if (close != NULL)
            {
                *close = '\0';
                in_section = strcasecmp(trim(s + 1), section) == 0;
            }
            continue;
        }
        if (!in_section || (eq = strchr(s, '=')) == NULL)
            continue;
        *eq = '\0';
        if (strcasecmp(trim(s), key) == 0)
        {
            char *value = trim(eq + 1);
            size_t len = strlen(value);
            if (len >= 2 && (value[0] == '"' || value[0] == '\'') && value[len - 1] == value[0])
            {
                value[len - 1] = '\0';
                value++;
            }
            fclose(f);
            return value;
        }
    }
    fclose(f);
    return NULL;
}

int GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
                            char *lpReturnedString, int nSize, const char *lpFileName)
{
    char line[LINE_MAX_LEN];
    const char *value = NULL;
    size_t len;
    if (lpReturnedString == NULL || nSize <= 0)
        return 0;
    if (lpAppName != NULL && lpKeyName != NULL)
        value = find_value(lpAppName, lpKeyName, lpFileName, line);
    if (value == NULL)
    {
        /* Windows drops trailing blanks of the default */
        value = lpDefault != NULL ? lpDefault : "";
        len = strlen(value);
        while (len > 0 && value[len - 1] == ' ')
            len--;
    }
    else
        len = strlen(value);
    if (len > (size_t)nSize - 1)
    {
        len = (size_t)nSize - 1;
        while (len > 0 && ((unsigned char)value[len] & 0xC0) == 0x80)
            len--;
    }
    memcpy(lpReturnedString, value, len);
    lpReturnedString[len] = '\0';
    return (int)len;
}

int GetPrivateProfileInt(const char *lpAppName, const char *lpKeyName, int nDefault, const char *lpFileName)
{
    char line[LINE_MAX_LEN];
    const char *value = NULL;
    if (lpAppName != NULL && lpKeyName != NULL)
        value = find_value(lpAppName, lpKeyName, lpFileName, line);
    if (value == NULL || *value == '\0')
        return nDefault;
    return (int)strtol(value, NULL, 10);
}
