/*
 * Stand-in for KxaCpciLib.dll, the monitoring framework's native client library. It plays the
 * framework for the agent: requests come from standard input, one a line, and everything the agent
 * sends (groups registered, subnode properties, rows, errors, task return codes, events) is printed
 * on standard output. Request lines:
 *   collect <group name or handle> [subnode]   a data collection request ("-" or nothing: empty subnode)
 *   task <subnode> [action text]               a task request ("-": empty subnode)
 *   shutdown                                   a shutdown request; so is the end of input
 * Blank lines and lines starting with # are skipped. A request is handed out only after the reply
 * to the one before it came, or after KXA_CPCI_REPLY_SECONDS (30 by default) have passed.
 * Functions that the agent declares with CharSet.Unicode get UTF-16 strings, the others UTF-8.
 */
#include <ctype.h>
#include <errno.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef struct {
    int handle;
    int reqType;
    int shuttingDown;
    char *id;
    char *action;
    char *subnode;
} SimpleRequest;

enum { SHUTDOWN = 0, COLLECTDATA = 1, TASKREQUEST = 2 };

#define MAX_GROUPS 256

static struct { char name[128]; int handle; } groups[MAX_GROUPS];
static int groupCount = 0;
static pthread_mutex_t mutex = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t replied = PTHREAD_COND_INITIALIZER;
static char awaitingId[32] = "";
static int nextId = 1;

/* Prints one line and flushes it. */
static void say(const char *format, ...) {
    va_list args;
    va_start(args, format);
    vfprintf(stdout, format, args);
    va_end(args);
    fputc('\n', stdout);
    fflush(stdout);
}

/* Converts a UTF-16 string to a new UTF-8 string; NULL gives "". */
static char *utf8(const uint16_t *text) {
    size_t length = 0;
    while (text && text[length]) length++;
    char *result = malloc(length * 3 + 1), *out = result;
    for (size_t i = 0; i < length; i++) {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < length && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        }
        if (c < 0x80) *out++ = (char) c;
        else if (c < 0x800) { *out++ = 0xC0 | (c >> 6); *out++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *out++ = 0xE0 | (c >> 12); *out++ = 0x80 | ((c >> 6) & 0x3F); *out++ = 0x80 | (c & 0x3F); }
        else { *out++ = 0xF0 | (c >> 18); *out++ = 0x80 | ((c >> 12) & 0x3F); *out++ = 0x80 | ((c >> 6) & 0x3F); *out++ = 0x80 | (c & 0x3F); }
    }
    *out = '\0';
    return result;
}

/* Marks the request as answered, so that the next one can be handed out. */
static void answered(const char *requestId) {
    pthread_mutex_lock(&mutex);
    if (requestId && strcmp(requestId, awaitingId) == 0) {
        awaitingId[0] = '\0';
        pthread_cond_broadcast(&replied);
    }
    pthread_mutex_unlock(&mutex);
}

static void waitForReply(void) {
    const char *setting = getenv("KXA_CPCI_REPLY_SECONDS");
    int seconds = setting && atoi(setting) > 0 ? atoi(setting) : 30;
    struct timespec deadline;
    clock_gettime(CLOCK_REALTIME, &deadline);
    deadline.tv_sec += seconds;
    pthread_mutex_lock(&mutex);
    int rc = 0;
    while (awaitingId[0] && rc != ETIMEDOUT) rc = pthread_cond_timedwait(&replied, &mutex, &deadline);
    if (awaitingId[0]) {
        say("%s no reply within %d s", awaitingId, seconds);
        awaitingId[0] = '\0';
    }
    pthread_mutex_unlock(&mutex);
}

static void joinValues(char **values, int count, int wide) {
    size_t size = 1;
    char **texts = malloc(sizeof(char *) * (count > 0 ? count : 1));
    for (int i = 0; i < count; i++) {
        texts[i] = wide ? utf8((const uint16_t *) values[i]) : strdup(values[i] ? values[i] : "");
        size += strlen(texts[i]) + 3;
    }
    char *line = calloc(size, 1);
    for (int i = 0; i < count; i++) {
        if (i) strcat(line, " | ");
        strcat(line, texts[i]);
        free(texts[i]);
    }
    free(texts);
    fputs(line, stdout);
    free(line);
}

int cpcidllHello(void) { return 0; }

void cpdll_setPort(int port) { say("port set to %d", port); }

int cpdll_OpenConnection(void) { say("connection opened"); return 0; }

int cpdll_OpenConnectionWithProperties(uint16_t **properties, int count) {
    fputs("connection opened:", stdout);
    for (int i = 0; i < count; i++) {
        if (!properties[i]) continue;
        char *property = utf8(properties[i]);
        printf(" %s", property);
        free(property);
    }
    say("%s", "");
    return 0;
}

int cpdll_CloseConnection(void) { say("connection closed"); return 0; }

int cpdll_RegisterAttrGroup(const char *name, int version, int handle) {
    if (groupCount < MAX_GROUPS) {
        snprintf(groups[groupCount].name, sizeof groups[groupCount].name, "%s", name);
        groups[groupCount++].handle = handle;
    }
    say("registered group %s handle=%d version=%d", name, handle, version);
    return 0;
}

int cpdll_RegistrationComplete(void) { say("registration complete: %d groups", groupCount); return 0; }

void cpdll_AddSubnodeConfigProperty(const uint16_t *key, const uint16_t *value, const uint16_t *type, const uint16_t *instance) {
    char *k = utf8(key), *v = utf8(value), *t = utf8(type), *n = utf8(instance);
    say("subnode property %s=%s type=%s instance=%s", k, v, t, n);
    free(k); free(v); free(t); free(n);
}

int cpdll_UpdateConfig(int saveConfig) { say("configuration update sent (save=%d)", saveConfig ? 1 : 0); return 0; }

/* Reads request lines until one makes a request; end of input makes a shutdown request. */
int cpdll_WaitForRequest(void **request) {
    waitForReply();
    SimpleRequest *r = calloc(1, sizeof(SimpleRequest));
    char line[4096];
    r->reqType = SHUTDOWN;
    while (fgets(line, sizeof line, stdin)) {
        line[strcspn(line, "\r\n")] = '\0';
        char *verb = strtok(line, " \t");
        if (!verb || verb[0] == '#') continue;
        if (strcmp(verb, "shutdown") == 0) break;
        char *target = strtok(NULL, " \t");
        char *rest = strtok(NULL, "");
        while (rest && isspace((unsigned char) *rest)) rest++;
        if (strcmp(verb, "collect") == 0 && target) {
            int found = 0;
            for (int i = 0; i < groupCount && !found; i++) {
                if (strcmp(groups[i].name, target) == 0) { r->handle = groups[i].handle; found = 1; }
            }
            if (!found && strspn(target, "0123456789") == strlen(target)) { r->handle = atoi(target); found = 1; }
            if (!found) { say("unknown group %s", target); continue; }
            r->reqType = COLLECTDATA;
            r->subnode = strdup(rest && strcmp(rest, "-") != 0 ? rest : "");
            r->action = strdup("");
        } else if (strcmp(verb, "task") == 0) {
            r->reqType = TASKREQUEST;
            r->subnode = strdup(target && strcmp(target, "-") != 0 ? target : "");
            r->action = strdup(rest ? rest : "");
        } else {
            say("unknown request line: %s", verb);
            continue;
        }
        break;
    }
    char id[32];
    snprintf(id, sizeof id, "R%d", nextId++);
    r->id = strdup(id);
    r->shuttingDown = r->reqType == SHUTDOWN;
    if (r->reqType == COLLECTDATA) {
        say("request %s: collect handle=%d subnode=%s", id, r->handle, r->subnode);
    } else if (r->reqType == TASKREQUEST) {
        say("request %s: task subnode=%s action=%s", id, r->subnode, r->action);
    } else {
        say("request %s: shutdown", id);
    }
    if (r->reqType != SHUTDOWN) {
        pthread_mutex_lock(&mutex);
        snprintf(awaitingId, sizeof awaitingId, "%s", id);
        pthread_mutex_unlock(&mutex);
    }
    *request = r;
    return 0;
}

void cpdll_FreeRequest(void *request) {
    SimpleRequest *r = request;
    if (!r) return;
    free(r->id); free(r->action); free(r->subnode); free(r);
}

int cpdll_SetAttributeValues(uint16_t **values, int count, const uint16_t *requestId) {
    char *id = utf8(requestId);
    pthread_mutex_lock(&mutex);
    printf("%s row: ", id);
    joinValues((char **) values, count, 1);
    say("%s", "");
    pthread_mutex_unlock(&mutex);
    free(id);
    return 0;
}

int cpdll_SendData(const char *requestId) {
    say("%s data sent", requestId);
    answered(requestId);
    return 0;
}

int cpdll_SendError(int rc, const char *requestId) {
    say("%s error %d", requestId, rc);
    answered(requestId);
    return 0;
}

int cpdll_SendTaskRC(int rc, const char *requestId) {
    say("%s task return code %d", requestId, rc);
    answered(requestId);
    return 0;
}

int cpdll_SendEventData(char **values, int count, int *handle) {
    pthread_mutex_lock(&mutex);
    printf("event handle=%d: ", *handle);
    joinValues(values, count, 0);
    say("%s", "");
    pthread_mutex_unlock(&mutex);
    return 0;
}

int cp_SendSubnodeEventData(char **values, int count, int *handle, const char *subnode) {
    pthread_mutex_lock(&mutex);
    printf("event handle=%d subnode=%s: ", *handle, subnode);
    joinValues(values, count, 0);
    say("%s", "");
    pthread_mutex_unlock(&mutex);
    return 0;
}

int cpdll_SendEventError(int rc, int *handle) { say("event error %d handle=%d", rc, *handle); return 0; }

int cpdll_SendSubnodeEventError(int rc, int *handle, const char *subnode) {
    say("event error %d handle=%d subnode=%s", rc, *handle, subnode);
    return 0;
}
