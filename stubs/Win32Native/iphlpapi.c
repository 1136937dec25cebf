/* Stands in for iphlpapi.dll's GetExtendedTcpTable (IPv4 only): the table is read from
 * /proc/net/tcp, and each socket's owning process is found through the socket inodes that
 * /proc/<pid>/fd links to. */
#include <ctype.h>
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define NO_ERROR 0
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define AF_INET_WINDOWS 2
#define SYSTEM_PID 4

enum
{
    TCP_TABLE_BASIC_LISTENER,
    TCP_TABLE_BASIC_CONNECTIONS,
    TCP_TABLE_BASIC_ALL,
    TCP_TABLE_OWNER_PID_LISTENER,
    TCP_TABLE_OWNER_PID_CONNECTIONS,
    TCP_TABLE_OWNER_PID_ALL
};

enum
{
    MIB_TCP_STATE_CLOSED = 1,
    MIB_TCP_STATE_LISTEN,
    MIB_TCP_STATE_SYN_SENT,
    MIB_TCP_STATE_SYN_RCVD,
    MIB_TCP_STATE_ESTAB,
    MIB_TCP_STATE_FIN_WAIT1,
    MIB_TCP_STATE_FIN_WAIT2,
    MIB_TCP_STATE_CLOSE_WAIT,
    MIB_TCP_STATE_CLOSING,
    MIB_TCP_STATE_LAST_ACK,
    MIB_TCP_STATE_TIME_WAIT
};

typedef struct
{
    uint32_t dwState;
    uint32_t dwLocalAddr;
    uint32_t dwLocalPort;
    uint32_t dwRemoteAddr;
    uint32_t dwRemotePort;
    uint32_t dwOwningPid;
} MIB_TCPROW_OWNER_PID;

typedef struct
{
    MIB_TCPROW_OWNER_PID row;
    unsigned long inode;
} tcp_entry;

static uint32_t state_from_linux(unsigned int st)
{
    switch (st)
    {
    case 0x01: return MIB_TCP_STATE_ESTAB;
    case 0x02: return MIB_TCP_STATE_SYN_SENT;
    case 0x03: return MIB_TCP_STATE_SYN_RCVD;
    case 0x04: return MIB_TCP_STATE_FIN_WAIT1;
    case 0x05: return MIB_TCP_STATE_FIN_WAIT2;
    case 0x06: return MIB_TCP_STATE_TIME_WAIT;
    case 0x08: return MIB_TCP_STATE_CLOSE_WAIT;
    case 0x09: return MIB_TCP_STATE_LAST_ACK;
    case 0x0A: return MIB_TCP_STATE_LISTEN;
    case 0x0B: return MIB_TCP_STATE_CLOSING;
    default: return MIB_TCP_STATE_CLOSED;
    }
}

/* The port goes into the first two bytes in network order, as Windows stores it. */
static uint32_t port_field(unsigned int port)
{
    uint32_t field = 0;
    unsigned char *bytes = (unsigned char *)&field;
    bytes[0] = (unsigned char)(port >> 8);
    bytes[1] = (unsigned char)(port & 0xFF);
    return field;
}

/* /proc/net/tcp prints each address as the in-memory (network order) value read as a native
 * number, so parsing it back gives the bytes Windows stores in dwLocalAddr. */
static int read_table(tcp_entry **entries, size_t *count)
{
    FILE *f = fopen("/proc/net/tcp", "r");
    char line[512];
    size_t capacity = 64;

    *count = 0;
    *entries = malloc(capacity * sizeof(tcp_entry));
    if (f == NULL || *entries == NULL)
    {
        if (f != NULL)
        {
            fclose(f);
        }
        return -1;
    }
    if (fgets(line, sizeof(line), f) == NULL)
    {
        fclose(f);
        return 0;
    }
    while (fgets(line, sizeof(line), f) != NULL)
    {
        unsigned int laddr, lport, raddr, rport, st;
        unsigned long inode;
        tcp_entry *e;

        if (sscanf(line, " %*d: %8X:%4X %8X:%4X %2X %*X:%*X %*X:%*X %*X %*d %*d %lu",
                   &laddr, &lport, &raddr, &rport, &st, &inode) != 6)
        {
            continue;
        }
        if (*count == capacity)
        {
            tcp_entry *grown = realloc(*entries, capacity * 2 * sizeof(tcp_entry));
            if (grown == NULL)
            {
                break;
            }
            *entries = grown;
            capacity *= 2;
        }
        e = &(*entries)[(*count)++];
        e->row.dwState = state_from_linux(st);
        e->row.dwLocalAddr = laddr;
        e->row.dwLocalPort = port_field(lport);
        e->row.dwRemoteAddr = raddr;
        e->row.dwRemotePort = port_field(rport);
        e->row.dwOwningPid = 0;
        e->inode = inode;
    }
    fclose(f);
    return 0;
}

/* Sockets without an inode (TIME_WAIT) belong to no process (pid 0); a socket whose process
 * cannot be seen is reported as owned by the system (pid 4). */
static void find_owners(tcp_entry *entries, size_t count)
{
    DIR *proc;
    struct dirent *p;
    size_t i;

    for (i = 0; i < count; i++)
    {
        entries[i].row.dwOwningPid = entries[i].inode == 0 ? 0 : SYSTEM_PID;
    }
    proc = opendir("/proc");
    if (proc == NULL)
    {
        return;
    }
    while ((p = readdir(proc)) != NULL)
    {
        char path[300];
        DIR *fds;
        struct dirent *fd;

        if (!isdigit((unsigned char)p->d_name[0]))
        {
            continue;
        }
        snprintf(path, sizeof(path), "/proc/%s/fd", p->d_name);
        fds = opendir(path);
        if (fds == NULL)
        {
            continue;
        }
        while ((fd = readdir(fds)) != NULL)
        {
            char link[600], target[64];
            ssize_t n;
            unsigned long inode;

            snprintf(link, sizeof(link), "%s/%s", path, fd->d_name);
            n = readlink(link, target, sizeof(target) - 1);
            if (n <= 0)
            {
                continue;
            }
            target[n] = '\0';
            if (sscanf(target, "socket:[%lu]", &inode) != 1)
            {
                continue;
            }
            for (i = 0; i < count; i++)
            {
                if (entries[i].inode == inode)
                {
                    entries[i].row.dwOwningPid = (uint32_t)atoi(p->d_name);
                }
            }
        }
        closedir(fds);
    }
    closedir(proc);
}

static uint32_t host_order(uint32_t network)
{
    const unsigned char *b = (const unsigned char *)&network;
    return ((uint32_t)b[0] << 24) | ((uint32_t)b[1] << 16) | ((uint32_t)b[2] << 8) | b[3];
}

static int compare_rows(const void *a, const void *b)
{
    const MIB_TCPROW_OWNER_PID *x = &((const tcp_entry *)a)->row;
    const MIB_TCPROW_OWNER_PID *y = &((const tcp_entry *)b)->row;
    uint32_t kx[4] = { host_order(x->dwLocalAddr), host_order(x->dwLocalPort), host_order(x->dwRemoteAddr), host_order(x->dwRemotePort) };
    uint32_t ky[4] = { host_order(y->dwLocalAddr), host_order(y->dwLocalPort), host_order(y->dwRemoteAddr), host_order(y->dwRemotePort) };
    int i;

    for (i = 0; i < 4; i++)
    {
        if (kx[i] != ky[i])
        {
            return kx[i] < ky[i] ? -1 : 1;
        }
    }
    return 0;
}

uint32_t GetExtendedTcpTable(void *pTcpTable, uint32_t *pdwSize, int bOrder, uint32_t ulAf,
                             int TableClass, uint32_t Reserved)
{
    tcp_entry *entries;
    size_t count, kept, i, row_size, needed;
    int with_pid, listeners, connections;
    unsigned char *out;

    if (pdwSize == NULL || Reserved != 0 || TableClass < TCP_TABLE_BASIC_LISTENER || TableClass > TCP_TABLE_OWNER_PID_ALL)
    {
        return ERROR_INVALID_PARAMETER;
    }
    if (ulAf != AF_INET_WINDOWS)
    {
        return ERROR_NOT_SUPPORTED;
    }
    with_pid = TableClass >= TCP_TABLE_OWNER_PID_LISTENER;
    listeners = TableClass % 3 != 1;
    connections = TableClass % 3 != 0;
    row_size = with_pid ? sizeof(MIB_TCPROW_OWNER_PID) : sizeof(MIB_TCPROW_OWNER_PID) - sizeof(uint32_t);

    if (read_table(&entries, &count) != 0)
    {
        free(entries);
        return ERROR_NOT_SUPPORTED;
    }
    kept = 0;
    for (i = 0; i < count; i++)
    {
        int listening = entries[i].row.dwState == MIB_TCP_STATE_LISTEN;
        if ((listening && listeners) || (!listening && connections))
        {
            entries[kept++] = entries[i];
        }
    }

    /* Like the Windows table type, the size always holds room for one row. */
    needed = sizeof(uint32_t) + (kept > 0 ? kept : 1) * row_size;
    if (pTcpTable == NULL || *pdwSize < needed)
    {
        *pdwSize = (uint32_t)needed;
        free(entries);
        return ERROR_INSUFFICIENT_BUFFER;
    }

    if (with_pid)
    {
        find_owners(entries, kept);
    }
    if (bOrder)
    {
        qsort(entries, kept, sizeof(tcp_entry), compare_rows);
    }
    out = pTcpTable;
    memset(out, 0, needed);
    *(uint32_t *)out = (uint32_t)kept;
    for (i = 0; i < kept; i++)
    {
        memcpy(out + sizeof(uint32_t) + i * row_size, &entries[i].row, row_size);
    }
    *pdwSize = (uint32_t)needed;
    free(entries);
    return NO_ERROR;
}
