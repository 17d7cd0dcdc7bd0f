/*
 * Holds a Bluetooth device's name and address and sorts devices by their names.
 */
using System;

namespace MELTAZA.Vienna.MelriRex
{
    public class BluetoothDevice : IComparable<BluetoothDevice>
    {
        public string Name;
        public string Address;

        public BluetoothDevice(string name, string address)
        {
            this.Name = name;
            this.Address = address;
        }

        public int CompareTo(BluetoothDevice obj)
        {
            // This is a culture-sensitive comparison, and a null Name sorts before any other name.
            return String.Compare(this.Name, obj.Name);
        }
    }
}
