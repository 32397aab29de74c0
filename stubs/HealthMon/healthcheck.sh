#!/bin/sh
# Stand-in for the four Windows health-check programs (CheckTermSrv.exe, ICAListener.exe,
# IMATest.exe, RequestTicket.exe). The start command installs a copy under each name that the agent
# derives from the CitrixHealthMon ImagePath; a copy exits with the code that the "healthChecks"
# section of the host data file (KXA_HOST_DATA) gives its name, or 1 when it gives none.
name=$(basename "$0" | sed 's/.*\\//')
code=$(tr -d '\n' < "$KXA_HOST_DATA" | grep -o "\"$name\" *: *[0-9]*" | grep -o '[0-9]*$')
exit "${code:-1}"
