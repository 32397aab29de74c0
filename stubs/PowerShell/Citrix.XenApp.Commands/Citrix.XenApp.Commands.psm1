# Stand-in for the XenApp 6 commands (Citrix.XenApp.Commands), which exist only on a XenApp server.
# Each command takes the parameters that the agent passes, filters by them, and answers with the
# farm that the host data file describes (its "xenapp" section). No answer is written here.
. (Join-Path $PSScriptRoot '..' 'HostData.ps1')

function Get-XAServer {
    param([Alias('Server')][string]$ServerName, [switch]$LocalHostOnly, [switch]$Full)
    $name = Resolve-KxaServer $ServerName -LocalHostOnly:$LocalHostOnly
    $servers = @((Get-KxaHostData).xenapp.servers | Where-Object { $_.ServerName -eq $name })
    if ($servers.Count -eq 0) { Write-Error "The server $name was not found in the farm." }
    $servers
}

function Get-XASession {
    param([Alias('Server')][string]$ServerName, [switch]$LocalHostOnly, [switch]$Full)
    $name = Resolve-KxaServer $ServerName -LocalHostOnly:$LocalHostOnly
    (Get-KxaHostData).xenapp.sessions | Where-Object { $_.ServerName -eq $name }
}

function Get-XAApplication {
    param([string]$BrowserName)
    (Get-KxaHostData).xenapp.applications | Where-Object { -not $BrowserName -or $_.BrowserName -eq $BrowserName }
}

function Get-XALoadEvaluator {
    param([Alias('Server')][string]$ServerName, [string]$BrowserName)
    (Get-KxaHostData).xenapp.loadEvaluators | Where-Object {
        ($ServerName -and $_.ServerNames -contains $ServerName) -or ($BrowserName -and $_.BrowserNames -contains $BrowserName)
    } | Select-Object -First 1
}

function Get-XAServerLoad {
    param([Alias('Server')][string]$ServerName)
    (Get-KxaHostData).xenapp.serverLoads | Where-Object { -not $ServerName -or $_.ServerName -eq $ServerName }
}

function Get-XAWorkerGroup {
    param([Alias('Server')][string]$ServerName)
    (Get-KxaHostData).xenapp.workerGroups | Where-Object { -not $ServerName -or $_.ServerNames -contains $ServerName }
}

Export-ModuleMember -Function Get-XAServer, Get-XASession, Get-XAApplication, Get-XALoadEvaluator, Get-XAServerLoad, Get-XAWorkerGroup
