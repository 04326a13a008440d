# Stand-in for Windows Server's ServerManager module, which Linux does not have.
# WINDOWS_FEATURES lists, comma-separated, the features that this machine can install.
function Install-WindowsFeature {
    param([string] $Name)
    [pscustomobject]@{ Success = ("$env:WINDOWS_FEATURES" -split ',') -contains $Name }
}
