# Stand-in for the Windows commands that PowerShell 7 lacks off Windows (see WindowsHost.psm1).
@{
    RootModule = 'WindowsHost.psm1'
    ModuleVersion = '1.0'
    GUID = '5b0f1d8e-3c47-4f8e-9a55-2d6f0c1e7a21'
    FunctionsToExport = @('Get-WmiObject', 'Get-Counter', 'Get-Service', 'Get-PSSnapin', 'Get-ItemProperty')
    AliasesToExport = @('gwmi')
    CmdletsToExport = @()
    VariablesToExport = @()
}
