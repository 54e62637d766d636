/*
 * Carries one integer with an event; UserControl1 puts its own index in it.
 */
using System;

namespace EdidSettings
{
    public class DataEventArgs : EventArgs
    {
      
        public int Value{ get; set; }
        public DataEventArgs(int value)
        {
            Value = value;
        }
    }
}
