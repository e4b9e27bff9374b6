/*
 * Stand-in for KERNEL32.DLL's GetPrivateProfileString, which Linux lacks.
 * IniFile.GetValue (ScenarioParser) calls it through [DllImport("KERNEL32.DLL")];
 * the build compiles this file into libKERNEL32.DLL.so beside the assemblies.
 * It reads the INI file and copies the value of the key in the section (names
 * matched without regard to case, surrounding spaces trimmed), else the default,
 * truncated to nSize - 1, and returns the number of characters copied.
 */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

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

static int same_name(const char *name, const char *wanted)
{
    char copy[4096];
    snprintf(copy, sizeof copy, "%s", wanted);
    return strcasecmp(name, trim(copy)) == 0;
}

static unsigned int copy_value(const char *value, char *returned, unsigned int size)
{
    size_t length = strlen(value);
    if (returned == NULL || size == 0)
        return 0;
    if (length > size - 1)
        length = size - 1;
    memcpy(returned, value, length);
    returned[length] = '\0';
    return (unsigned int)length;
}

unsigned int GetPrivateProfileString(const char *appName, const char *keyName, const char *defaultValue,
                                     char *returned, unsigned int size, const char *fileName)
{
    char line[4096];
    int inSection = 0;
    FILE *file;
    if (defaultValue == NULL)
        defaultValue = "";
    if (appName == NULL || keyName == NULL || fileName == NULL || (file = fopen(fileName, "r")) == NULL)
        return copy_value(defaultValue, returned, size);
    while (fgets(line, sizeof line, file))
    {
        char *text = trim(line);
        char *separator;
        if (*text == '[')
        {
            separator = strchr(text, ']');
            if (separator)
                *separator = '\0';
            inSection = same_name(trim(text + 1), appName);
        }
        else if (inSection && (separator = strchr(text, '=')) != NULL)
        {
            *separator = '\0';
            if (same_name(trim(text), keyName))
            {
                unsigned int copied = copy_value(trim(separator + 1), returned, size);
                fclose(file);
                return copied;
            }
        }
    }
    fclose(file);
    return copy_value(defaultValue, returned, size);
}
