#!/bin/sh
# Install step of the Crystal Reports stand-in: writes, in Mono's registry (HKEY_LOCAL_MACHINE,
# kept under /etc/mono/registry/LocalMachine), the uninstall entry whose DisplayName Vista's
# Program.cs looks for, so it does not run the Windows runtime installer. Run it as root (the user
# who runs Vista.exe must be able to read that folder); running it again changes nothing.
set -e
csharp -e 'using (var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\CrystalDecisionsStandIn")) { k.SetValue("DisplayName", "SAP Crystal Reports runtime engine for .NET Framework (stand-in)"); }'
