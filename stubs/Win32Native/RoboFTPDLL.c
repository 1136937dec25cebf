/* Stands in for the licence library RoboFTPDLL.dll that RoboLibrary's LicenseInfoClass.cs calls.
 * Nothing is ever licensed here: the licence details report failure with empty codes, a site key
 * or serial number is never accepted, and there is no licence to remove. */
#include <stdint.h>
#include <string.h>

#define LICENSE_LIBRARY_VERSION "3.11"
#define NOT_LICENSED 1

static void clear(char *text)
{
    if (text != NULL)
    {
        text[0] = '\0';
    }
}

int LWGetLicenseDetails(char *szSiteCode, char *szSerialNumber, char *szRemovalCode, uint32_t *nNumDays,
                        int32_t *nNumCopies, uint32_t *nMaxInstances, uint32_t *nOpLevel, const char *szVersion)
{
    (void)szVersion;
    clear(szSiteCode);
    clear(szSerialNumber);
    clear(szRemovalCode);
    if (nNumDays != NULL)
    {
        *nNumDays = 0;
    }
    if (nNumCopies != NULL)
    {
        *nNumCopies = 0;
    }
    if (nMaxInstances != NULL)
    {
        *nMaxInstances = 0;
    }
    if (nOpLevel != NULL)
    {
        *nOpLevel = 0;
    }
    return NOT_LICENSED;
}

int LWSaveSiteKey(const char *szSiteKey, const char *szVersion)
{
    (void)szSiteKey;
    (void)szVersion;
    return NOT_LICENSED;
}

int LWKillLicense(char *szRemovalCode, const char *szVersion)
{
    (void)szVersion;
    clear(szRemovalCode);
    return NOT_LICENSED;
}

int SetSerialNumber(const char *strSerialNumber, const char *strVersion)
{
    (void)strSerialNumber;
    (void)strVersion;
    return 0;
}

int DeleteRemovalCode(const char *strVersion)
{
    (void)strVersion;
    return 0;
}

void GetCurrentVersion(char *szCurrentVersion)
{
    if (szCurrentVersion != NULL)
    {
        strcpy(szCurrentVersion, LICENSE_LIBRARY_VERSION);
    }
}

int LWAreSiteCodePathsWritable(void)
{
    return 0;
}
