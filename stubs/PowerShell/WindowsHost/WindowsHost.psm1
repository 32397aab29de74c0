# Stand-in for the Windows host's commands that PowerShell 7 lacks off Windows: WMI (Get-WmiObject,
# gwmi), performance counters (Get-Counter), services (Get-Service), registered snap-ins
# (Get-PSSnapin) and reads of the HKLM: registry drive (Get-ItemProperty, which hands every other
# path to the real command). Each takes the parameters that the agent passes, filters by them, and
# answers with what the host data file describes. No answer is written here.
. (Join-Path $PSScriptRoot '..' 'HostData.ps1')

# Finds a property of an object by name, ignoring case, as Windows does for namespaces, classes
# and registry keys.
function Find-KxaEntry($Object, [string]$Name) {
    $Object.PSObject.Properties | Where-Object { $_.Name -eq $Name } | Select-Object -First 1 -ExpandProperty Value
}

function Get-WmiObject {
    param([Parameter(Position = 0)][string]$Class, [string]$Namespace = 'root\cimv2', [string]$ComputerName)
    if ($ComputerName -and $ComputerName -ne $env:COMPUTERNAME -and $ComputerName -ne 'localhost' -and $ComputerName -ne '.') {
        Write-Error "The RPC server is unavailable: $ComputerName."
        return
    }
    $classes = Find-KxaEntry (Get-KxaHostData).wmi $Namespace
    if ($null -eq $classes) {
        Write-Error "Invalid namespace $Namespace."
        return
    }
    $instances = Find-KxaEntry $classes $Class
    if ($null -eq $instances) {
        Write-Error "Invalid class $Class."
        return
    }
    $instances
}
Set-Alias -Name gwmi -Value Get-WmiObject

function Get-Counter {
    param([Parameter(Position = 0)][string[]]$Counter)
    $samples = @(foreach ($pattern in $Counter) {
        (Get-KxaHostData).counters | Where-Object { $_.Path -like $pattern } | ForEach-Object {
            [pscustomobject]@{ Path = ('\\' + $env:COMPUTERNAME + $_.Path).ToLower(); CookedValue = $_.CookedValue }
        }
    })
    if ($samples.Count -eq 0) {
        Write-Error 'The specified object was not found on the computer.'
        return
    }
    [pscustomobject]@{ Timestamp = Get-Date; CounterSamples = $samples }
}

function Get-Service {
    param([Parameter(Position = 0)][string[]]$Name)
    (Get-KxaHostData).services | Where-Object { -not $Name -or $Name -contains $_.Name }
}

function Get-PSSnapin {
    param([Parameter(Position = 0)][string[]]$Name, [switch]$Registered)
    if (-not $Registered) { return }
    (Get-KxaHostData).snapins | Where-Object { -not $Name -or $Name -contains $_.Name }
}

function Get-ItemProperty {
    param([Parameter(Position = 0)][string[]]$Path, [Parameter(Position = 1)][string[]]$Name)
    foreach ($item in $Path) {
        if ($item -notlike 'HKLM:*') {
            $names = @{}
            if ($Name) { $names.Name = $Name }
            Microsoft.PowerShell.Management\Get-ItemProperty -Path $item @names
            continue
        }
        $values = Find-KxaEntry (Get-KxaHostData).registry ('HKEY_LOCAL_MACHINE' + $item.Substring(5))
        if ($null -eq $values) {
            Write-Error "Cannot find path '$item' because it does not exist."
            continue
        }
        $values | Select-Object -Property $(if ($Name) { $Name } else { '*' })
    }
}

Export-ModuleMember -Function Get-WmiObject, Get-Counter, Get-Service, Get-PSSnapin, Get-ItemProperty -Alias gwmi
