using System;
using System.Collections.Generic;
using System.Reflection;
using GalriVo.Inverse.Utility.Attribute;
using UnityEngine;

namespace GalriVo.Inverse.Utility.Tools
{
    /// <summary>
    /// The GM commands: RegisterClass collects an object's [GmMethod] methods, each
    /// bool Method(string[] parameters), and they are typed in the developer console as
    /// "name arg1 arg2". Names are case insensitive, as the console's are.
    /// </summary>
    public static class GMTool
    {
        private class GMCommand
        {
            public object Target;
            public MethodInfo Method;
        }

        private static Dictionary<string, GMCommand> m_Commands = new Dictionary<string, GMCommand>();
        private static DevConsole m_Console;

        public static void RegisterClass(Type type, object target)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                GmMethodAttribute attribute = (GmMethodAttribute)System.Attribute.GetCustomAttribute(method, typeof(GmMethodAttribute));
                if (attribute != null)
                {
                    m_Commands[attribute.Name.ToLower()] = new GMCommand { Target = target, Method = method };
                    if (m_Console != null)
                    {
                        m_Console.RegisterCommand(attribute.Name, RunCommand);
                    }
                }
            }
            GMCommandUI();
        }

        public static void UnRigisterClass(Type type, object target)
        {
            foreach (KeyValuePair<string, GMCommand> command in new List<KeyValuePair<string, GMCommand>>(m_Commands))
            {
                if (command.Value.Target == target && command.Value.Method.DeclaringType == type)
                {
                    m_Commands.Remove(command.Key);
                    if (m_Console != null)
                    {
                        m_Console.UnregisterCommand(command.Key);
                    }
                }
            }
        }

        /// <summary>
        /// The commands' UI is the developer console: once one is in the scene, every command is
        /// registered with it.
        /// </summary>
        public static void GMCommandUI()
        {
            if (m_Console != null)
            {
                return;
            }
            m_Console = UnityEngine.Object.FindObjectOfType<DevConsole>();
            if (m_Console != null)
            {
                foreach (string name in m_Commands.Keys)
                {
                    m_Console.RegisterCommand(name, RunCommand);
                }
            }
        }

        /// <summary>
        /// Runs a typed command and logs whether it went through; a command returns false when it
        /// could not run, e.g. while another server request is in flight.
        /// </summary>
        private static void RunCommand(string cmd, int numArgs, string[] args)
        {
            GMCommand command;
            if (!m_Commands.TryGetValue(cmd, out command))
            {
                return;
            }
            bool done = (bool)command.Method.Invoke(command.Target, new object[] { args ?? new string[0] });
            m_Console.Log("GM", cmd + (done ? " done" : " failed"));
        }
    }
}
