using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace FileJugglerCore.Actions
{
    /// <summary>
    /// Runs Command through the shell (cmd.exe on Windows, /bin/sh elsewhere) in the file's
    /// folder, waits for it and writes its output into the log. A non-zero exit code fails.
    /// </summary>
    public class RunCommand : BaseAction
    {
        /// <summary>
        /// The command; variables' placeholders give their values (less the characters a file name
        /// cannot hold).
        /// </summary>
        public string Command { get; set; }

        public override void Execute(RuleFileInformation file)
        {
            if (string.IsNullOrWhiteSpace(Command))
            {
                throw new InvalidOperationException("No command is set.");
            }
            string command = Placeholders.Replace(Command, file);

            var startInfo = ShellStartInfo(command);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.WorkingDirectory = Path.GetDirectoryName(file.FullName);

            var output = new StringBuilder();
            int exitCode;
            using (var process = new Process { StartInfo = startInfo })
            {
                DataReceivedEventHandler collect = (sender, e) =>
                {
                    if (e.Data != null)
                    {
                        lock (output)
                        {
                            output.AppendLine(e.Data);
                        }
                    }
                };
                process.OutputDataReceived += collect;
                process.ErrorDataReceived += collect;
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                process.WaitForExit();
                exitCode = process.ExitCode;
            }

            file.Rule?.Controller?.Log("Command " + command + " exited with " + exitCode +
                                       (output.Length > 0 ? ":" + Environment.NewLine + output.ToString().TrimEnd() : ""));
            if (exitCode != 0)
            {
                throw new InvalidOperationException("The command " + command + " exited with the code " + exitCode + ".");
            }
        }

        private static ProcessStartInfo ShellStartInfo(string command)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // With /s, cmd takes everything between the outer quotes as the command.
                return new ProcessStartInfo("cmd.exe", "/s /c \"" + command + "\"");
            }
#if NETFRAMEWORK
            throw new PlatformNotSupportedException("Commands run only on Windows.");
#else
            var startInfo = new ProcessStartInfo("/bin/sh");
            startInfo.ArgumentList.Add("-c");
            startInfo.ArgumentList.Add(command);
            return startInfo;
#endif
        }
    }
}
