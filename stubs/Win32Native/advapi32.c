/* Stands in for advapi32.dll's account and service-configuration calls: LookupAccountName
 * resolves this machine's users and groups (/etc/passwd, /etc/group) and the well-known service
 * accounts to SIDs (local accounts as S-1-22-1-uid and S-1-22-2-gid); the LSA policy calls
 * accept account rights; the service-manager calls open the services of the service table
 * (ServiceTable.txt in the install folder) and store a service's description there. */
#include <ctype.h>
#include <errno.h>
#include <grp.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_INVALID_LEVEL 124
#define ERROR_MR_MID_NOT_FOUND 317
#define ERROR_SERVICE_DATABASE_LOCKED 1055
#define ERROR_SERVICE_DOES_NOT_EXIST 1060
#define ERROR_DATABASE_DOES_NOT_EXIST 1065
#define ERROR_INVALID_SERVICE_LOCK 1071
#define ERROR_NO_SUCH_PRIVILEGE 1313
#define ERROR_NONE_MAPPED 1332
#define ERROR_INVALID_SID 1337
#define RPC_S_SERVER_UNAVAILABLE 1722

#define STATUS_SUCCESS 0x00000000u
#define STATUS_INVALID_HANDLE 0xC0000008u
#define STATUS_INVALID_PARAMETER 0xC000000Du
#define STATUS_ACCESS_DENIED 0xC0000022u
#define STATUS_OBJECT_NAME_NOT_FOUND 0xC0000034u
#define STATUS_NO_SUCH_PRIVILEGE 0xC0000060u
#define STATUS_INVALID_SID 0xC0000078u

#define SERVICE_CONFIG_DESCRIPTION 1
#define SERVICE_CONFIG_FAILURE_ACTIONS 2

#define APP_NAME "Robo-FTP Server 3.5"
#define TABLE_NAME "ServiceTable.txt"

enum { SidTypeUser = 1, SidTypeGroup, SidTypeDomain, SidTypeAlias, SidTypeWellKnownGroup };

enum { KIND_MANAGER = 0x5343, KIND_SERVICE, KIND_LOCK, KIND_POLICY };

typedef struct
{
    int kind;
    char service[256];
} handle;

typedef struct
{
    uint16_t Length;
    uint16_t MaximumLength;
    uint16_t *Buffer;
} LSA_UNICODE_STRING;

typedef struct
{
    char *lpDescription;
} SERVICE_DESCRIPTION;

static int s_locked;

static handle *new_handle(int kind, const char *service)
{
    handle *h = calloc(1, sizeof(handle));
    if (h != NULL)
    {
        h->kind = kind;
        if (service != NULL)
        {
            snprintf(h->service, sizeof(h->service), "%s", service);
        }
    }
    return h;
}

static handle *as_handle(void *p, int kind)
{
    handle *h = p;
    return (h != NULL && h->kind == kind) ? h : NULL;
}

static void machine_name(char *out, size_t size)
{
    char *dot;
    if (gethostname(out, size) != 0)
    {
        snprintf(out, size, "localhost");
    }
    out[size - 1] = '\0';
    dot = strchr(out, '.');
    if (dot != NULL)
    {
        *dot = '\0';
    }
}

static int is_local_machine(const char *name)
{
    char machine[256];
    if (name == NULL || name[0] == '\0' || strcmp(name, ".") == 0)
    {
        return 1;
    }
    while (*name == '\\')
    {
        name++;
    }
    machine_name(machine, sizeof(machine));
    return strcasecmp(name, machine) == 0 || strcasecmp(name, "localhost") == 0;
}

/* The install folder as RoboLibrary's ConfigHelpers.GetInstallDir resolves it: the InstallDir
 * value of HKLM\Software\Robo-FTP Server 3.5 in Mono's registry (a drive letter dropped,
 * backslashes as slashes), else a folder under the temp folder. */
static int registry_install_dir(char *out, size_t size)
{
    const char *roots[2];
    char path[1024], text[8192];
    int r;

    roots[0] = getenv("MONO_REGISTRY_PATH");
    roots[1] = "/etc/mono/registry";
    for (r = 0; r < 2; r++)
    {
        FILE *f;
        size_t n;
        char *value, *end, *o;

        if (roots[r] == NULL)
        {
            continue;
        }
        snprintf(path, sizeof(path), "%s/LocalMachine/software/robo-ftp server 3.5/values.xml", roots[r]);
        f = fopen(path, "r");
        if (f == NULL)
        {
            continue;
        }
        n = fread(text, 1, sizeof(text) - 1, f);
        fclose(f);
        text[n] = '\0';
        value = strstr(text, "name=\"InstallDir\"");
        if (value == NULL || (value = strchr(value, '>')) == NULL || (end = strchr(value, '<')) == NULL)
        {
            continue;
        }
        *end = '\0';
        value++;
        if (isalpha((unsigned char)value[0]) && value[1] == ':')
        {
            value += 2;
        }
        for (o = out; *value != '\0' && o < out + size - 1; value++)
        {
            static const char *entities[] = { "&amp;", "&lt;", "&gt;", "&quot;", "&apos;" };
            static const char characters[] = "&<>\"'";
            int e;
            for (e = 0; e < 5; e++)
            {
                if (strncmp(value, entities[e], strlen(entities[e])) == 0)
                {
                    break;
                }
            }
            if (e < 5)
            {
                *o++ = characters[e];
                value += strlen(entities[e]) - 1;
            }
            else
            {
                *o++ = *value == '\\' ? '/' : *value;
            }
        }
        *o = '\0';
        while (o > out + 1 && o[-1] == '/')
        {
            *--o = '\0';
        }
        return 1;
    }
    return 0;
}

static void table_path(char *out, size_t size)
{
    char dir[1024];
    if (!registry_install_dir(dir, sizeof(dir)))
    {
        const char *names[] = { "TMPDIR", "TMP", "TEMP" };
        const char *tmp = "/tmp";
        size_t len;
        int i;
        for (i = 0; i < 3; i++)
        {
            const char *v = getenv(names[i]);
            if (v != NULL && v[0] != '\0')
            {
                tmp = v;
                break;
            }
        }
        snprintf(dir, sizeof(dir), "%s", tmp);
        len = strlen(dir);
        while (len > 1 && dir[len - 1] == '/')
        {
            dir[--len] = '\0';
        }
        snprintf(dir + len, sizeof(dir) - len, "/%s", APP_NAME);
    }
    snprintf(out, size, "%s/%s", dir, TABLE_NAME);
}

/* Reads the table, finds the named service's line and, when description is given, rewrites the
 * table with that description in the line's last field. Returns 1 when the service exists. */
static int table_service(const char *name, char *canonical, size_t size, const char *description)
{
    char path[1100], temp[1200], line[16384];
    FILE *in, *out = NULL;
    int found = 0;

    table_path(path, sizeof(path));
    in = fopen(path, "r");
    if (in == NULL)
    {
        return 0;
    }
    if (description != NULL)
    {
        snprintf(temp, sizeof(temp), "%s.%d.tmp", path, (int)getpid());
        out = fopen(temp, "w");
        if (out == NULL)
        {
            fclose(in);
            return 0;
        }
    }
    while (fgets(line, sizeof(line), in) != NULL)
    {
        size_t len = strcspn(line, "\t\r\n");
        if (line[0] != '#' && len > 0 && len == strlen(name) && strncasecmp(line, name, len) == 0)
        {
            found = 1;
            if (canonical != NULL)
            {
                snprintf(canonical, size, "%.*s", (int)len, line);
            }
            if (out != NULL)
            {
                char *field = line;
                const char *c;
                int tabs = 0;
                line[strcspn(line, "\r\n")] = '\0';
                while (tabs < 6 && (field = strchr(field, '\t')) != NULL)
                {
                    field++;
                    tabs++;
                }
                if (field == NULL)
                {
                    fputs(line, out);
                    for (; tabs < 6; tabs++)
                    {
                        fputc('\t', out);
                    }
                }
                else
                {
                    fwrite(line, 1, (size_t)(field - line), out);
                }
                for (c = description; *c != '\0'; c++)
                {
                    fputc((*c == '\t' || *c == '\r' || *c == '\n') ? ' ' : *c, out);
                }
                fputc('\n', out);
                continue;
            }
        }
        if (out != NULL)
        {
            fputs(line, out);
        }
    }
    fclose(in);
    if (out != NULL)
    {
        if (fclose(out) != 0 || !found || rename(temp, path) != 0)
        {
            remove(temp);
        }
    }
    return found;
}

static void fill_sid(unsigned char *sid, uint8_t authority, const uint32_t *subs, int count)
{
    int i;
    sid[0] = 1;
    sid[1] = (unsigned char)count;
    memset(sid + 2, 0, 5);
    sid[7] = authority;
    for (i = 0; i < count; i++)
    {
        unsigned char *p = sid + 8 + 4 * i;
        p[0] = (unsigned char)(subs[i] & 0xFF);
        p[1] = (unsigned char)((subs[i] >> 8) & 0xFF);
        p[2] = (unsigned char)((subs[i] >> 16) & 0xFF);
        p[3] = (unsigned char)(subs[i] >> 24);
    }
}

static int is_nt_authority(const char *domain)
{
    return domain[0] == '\0' || strcasecmp(domain, "NT AUTHORITY") == 0;
}

int LookupAccountName(const char *lpSystemName, const char *lpAccountName, unsigned char *Sid,
                      uint32_t *cbSid, char *ReferencedDomainName, uint32_t *cchReferencedDomainName,
                      int *peUse)
{
    char domain[256], name[256], machine[256];
    const char *sep, *result_domain;
    uint32_t subs[2];
    uint8_t authority;
    int count, use;
    uint32_t sid_size, domain_size;

    if (lpAccountName == NULL || cbSid == NULL || cchReferencedDomainName == NULL || peUse == NULL)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    if (!is_local_machine(lpSystemName))
    {
        errno = RPC_S_SERVER_UNAVAILABLE;
        return 0;
    }
    machine_name(machine, sizeof(machine));
    domain[0] = '\0';
    if ((sep = strchr(lpAccountName, '\\')) != NULL)
    {
        snprintf(domain, sizeof(domain), "%.*s", (int)(sep - lpAccountName), lpAccountName);
        snprintf(name, sizeof(name), "%s", sep + 1);
    }
    else if ((sep = strchr(lpAccountName, '@')) != NULL)
    {
        snprintf(name, sizeof(name), "%.*s", (int)(sep - lpAccountName), lpAccountName);
        snprintf(domain, sizeof(domain), "%s", sep + 1);
    }
    else
    {
        snprintf(name, sizeof(name), "%s", lpAccountName);
    }

    authority = 5;
    count = 1;
    use = SidTypeWellKnownGroup;
    result_domain = "NT AUTHORITY";
    if (is_nt_authority(domain) && strcasecmp(name, "NetworkService") == 0)
    {
        subs[0] = 20;
    }
    else if (is_nt_authority(domain) && strcasecmp(name, "LocalService") == 0)
    {
        subs[0] = 19;
    }
    else if (is_nt_authority(domain) && (strcasecmp(name, "LocalSystem") == 0 || strcasecmp(name, "SYSTEM") == 0))
    {
        subs[0] = 18;
    }
    else
    {
        struct passwd *pw;
        struct group *gr;

        if (domain[0] != '\0' && strcmp(domain, ".") != 0 && strcasecmp(domain, machine) != 0)
        {
            errno = ERROR_NONE_MAPPED;
            return 0;
        }
        authority = 22;
        count = 2;
        result_domain = machine;
        if ((pw = getpwnam(name)) != NULL)
        {
            subs[0] = 1;
            subs[1] = (uint32_t)pw->pw_uid;
            use = SidTypeUser;
        }
        else if ((gr = getgrnam(name)) != NULL)
        {
            subs[0] = 2;
            subs[1] = (uint32_t)gr->gr_gid;
            use = SidTypeAlias;
        }
        else
        {
            errno = ERROR_NONE_MAPPED;
            return 0;
        }
    }

    sid_size = 8 + 4 * (uint32_t)count;
    domain_size = (uint32_t)strlen(result_domain) + 1;
    if (Sid == NULL || *cbSid < sid_size || ReferencedDomainName == NULL || *cchReferencedDomainName < domain_size)
    {
        *cbSid = sid_size;
        *cchReferencedDomainName = domain_size;
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    fill_sid(Sid, authority, subs, count);
    memcpy(ReferencedDomainName, result_domain, domain_size);
    *cbSid = sid_size;
    *cchReferencedDomainName = domain_size - 1;
    *peUse = use;
    return 1;
}

/* LookupAccountName fills a buffer the caller owns, so there is nothing to free. */
void *FreeSid(void *pSid)
{
    (void)pSid;
    return NULL;
}

uint32_t LsaOpenPolicy(LSA_UNICODE_STRING *SystemName, void *ObjectAttributes, uint32_t DesiredAccess,
                       void **PolicyHandle)
{
    (void)DesiredAccess;
    if (ObjectAttributes == NULL || PolicyHandle == NULL)
    {
        return STATUS_INVALID_PARAMETER;
    }
    if (SystemName != NULL && SystemName->Buffer != NULL && SystemName->Length > 0)
    {
        char name[256];
        size_t i, n = SystemName->Length / 2;
        for (i = 0; i < n && i < sizeof(name) - 1; i++)
        {
            name[i] = (char)SystemName->Buffer[i];
        }
        name[i] = '\0';
        if (!is_local_machine(name))
        {
            return STATUS_OBJECT_NAME_NOT_FOUND;
        }
    }
    *PolicyHandle = new_handle(KIND_POLICY, NULL);
    return *PolicyHandle != NULL ? STATUS_SUCCESS : STATUS_ACCESS_DENIED;
}

uint32_t LsaAddAccountRights(void *PolicyHandle, const unsigned char *AccountSid, LSA_UNICODE_STRING *UserRights,
                             uint32_t CountOfRights)
{
    uint32_t r;
    if (as_handle(PolicyHandle, KIND_POLICY) == NULL)
    {
        return STATUS_INVALID_HANDLE;
    }
    if (AccountSid == NULL || AccountSid[0] != 1 || AccountSid[1] > 15)
    {
        return STATUS_INVALID_SID;
    }
    if (UserRights == NULL || CountOfRights == 0)
    {
        return STATUS_INVALID_PARAMETER;
    }
    for (r = 0; r < CountOfRights; r++)
    {
        size_t i, n = UserRights[r].Length / 2;
        char right[128];
        if (UserRights[r].Buffer == NULL || n < 4 || n >= sizeof(right))
        {
            return STATUS_NO_SUCH_PRIVILEGE;
        }
        for (i = 0; i < n; i++)
        {
            right[i] = (char)UserRights[r].Buffer[i];
        }
        right[n] = '\0';
        if (strncmp(right, "Se", 2) != 0 || (strstr(right, "Right") == NULL && strstr(right, "Privilege") == NULL))
        {
            return STATUS_NO_SUCH_PRIVILEGE;
        }
    }
    return STATUS_SUCCESS;
}

uint32_t LsaClose(void *ObjectHandle)
{
    handle *h = as_handle(ObjectHandle, KIND_POLICY);
    if (h == NULL)
    {
        return STATUS_INVALID_HANDLE;
    }
    h->kind = 0;
    free(h);
    return STATUS_SUCCESS;
}

uint32_t LsaNtStatusToWinError(uint32_t Status)
{
    switch (Status)
    {
    case STATUS_SUCCESS: return 0;
    case STATUS_INVALID_HANDLE: return ERROR_INVALID_HANDLE;
    case STATUS_INVALID_PARAMETER: return ERROR_INVALID_PARAMETER;
    case STATUS_ACCESS_DENIED: return 5;
    case STATUS_OBJECT_NAME_NOT_FOUND: return 2;
    case STATUS_NO_SUCH_PRIVILEGE: return ERROR_NO_SUCH_PRIVILEGE;
    case STATUS_INVALID_SID: return ERROR_INVALID_SID;
    default: return ERROR_MR_MID_NOT_FOUND;
    }
}

void *OpenSCManager(const char *lpMachineName, const char *lpDatabaseName, int dwDesiredAccess)
{
    (void)dwDesiredAccess;
    if (!is_local_machine(lpMachineName))
    {
        errno = RPC_S_SERVER_UNAVAILABLE;
        return NULL;
    }
    if (lpDatabaseName != NULL && strcasecmp(lpDatabaseName, "ServicesActive") != 0)
    {
        errno = ERROR_DATABASE_DOES_NOT_EXIST;
        return NULL;
    }
    return new_handle(KIND_MANAGER, NULL);
}

void *OpenService(void *hSCManager, const char *lpServiceName, int dwDesiredAccess)
{
    char name[256];
    (void)dwDesiredAccess;
    if (as_handle(hSCManager, KIND_MANAGER) == NULL)
    {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    if (lpServiceName == NULL || !table_service(lpServiceName, name, sizeof(name), NULL))
    {
        errno = ERROR_SERVICE_DOES_NOT_EXIST;
        return NULL;
    }
    return new_handle(KIND_SERVICE, name);
}

void *LockServiceDatabase(void *hSCManager)
{
    if (as_handle(hSCManager, KIND_MANAGER) == NULL)
    {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    if (s_locked)
    {
        errno = ERROR_SERVICE_DATABASE_LOCKED;
        return NULL;
    }
    s_locked = 1;
    return new_handle(KIND_LOCK, NULL);
}

int UnlockServiceDatabase(void *ScLock)
{
    handle *h = as_handle(ScLock, KIND_LOCK);
    if (h == NULL)
    {
        errno = ERROR_INVALID_SERVICE_LOCK;
        return 0;
    }
    h->kind = 0;
    free(h);
    s_locked = 0;
    return 1;
}

int ChangeServiceConfig2(void *hService, int dwInfoLevel, void *lpInfo)
{
    handle *h = as_handle(hService, KIND_SERVICE);
    if (h == NULL)
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    if (lpInfo == NULL)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    switch (dwInfoLevel)
    {
    case SERVICE_CONFIG_DESCRIPTION:
    {
        const char *description = ((SERVICE_DESCRIPTION *)lpInfo)->lpDescription;
        if (!table_service(h->service, NULL, 0, description != NULL ? description : ""))
        {
            errno = ERROR_SERVICE_DOES_NOT_EXIST;
            return 0;
        }
        return 1;
    }
    case SERVICE_CONFIG_FAILURE_ACTIONS:
        return 1;
    default:
        errno = ERROR_INVALID_LEVEL;
        return 0;
    }
}

int CloseServiceHandle(void *hSCObject)
{
    handle *h = hSCObject;
    if (h == NULL || (h->kind != KIND_MANAGER && h->kind != KIND_SERVICE))
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    h->kind = 0;
    free(h);
    return 1;
}
