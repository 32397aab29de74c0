# Part of the PowerShell stand-ins for the Windows host and XenApp: reads the host data file that
# KXA_HOST_DATA names, with the %NAME% parts of its text expanded from the environment.
function Get-KxaHostData {
    if (-not $env:KXA_HOST_DATA -or -not (Test-Path -LiteralPath $env:KXA_HOST_DATA)) {
        throw 'KXA_HOST_DATA does not name a host data file.'
    }
    [Environment]::ExpandEnvironmentVariables((Get-Content -LiteralPath $env:KXA_HOST_DATA -Raw)) | ConvertFrom-Json
}

# The host that -LocalHostOnly or a missing server name stands for.
function Resolve-KxaServer([string]$ServerName, [switch]$LocalHostOnly) {
    if ($LocalHostOnly -or -not $ServerName) { return $env:COMPUTERNAME }
    $ServerName
}
