/*
 * Keeps named setup values as objects behind a string indexer, with ValueTypes mapping string keys
 * to Types, plus Load and Save calls.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;
    using System.Collections.Generic;

    public interface IHardwareSetup
    {
        IDictionary<string, Type> ValueTypes { get; }

        object this[string name] { get; set; }

        void Load();

        void Save();
    }
}
