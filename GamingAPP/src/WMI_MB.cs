/*
 * Holds four strings, Manufacturer, Product, Version and Chipest_Type, each a get/set property
 * over its own private field. As a struct it is copied on assignment, so changing a copy leaves
 * the original's strings unchanged; unset fields are null.
 */
using System;

namespace Gaming_APP
{
    public struct WMI_MB
    {
        string manufacturer, product, version, chipest_Type;
        public string Manufacturer
        {
            get { return this.manufacturer; }
            set { this.manufacturer = value; }
        }
        public string Product
        {
            get { return this.product; }
            set { this.product = value; }
        }
        public string Version
        {
            get { return this.version; }
            set { this.version = value; }
        }
        public string Chipest_Type
        {
            get { return this.chipest_Type; }
            set { this.chipest_Type = value; }
        }
    }
}
