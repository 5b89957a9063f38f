/*
 * A combined protocol has a settable name, a read-only saved flag, a module id and a file id. It
 * holds one IProtocol per added module, adds a test setup at an index, and can delete itself. The
 * list loads and saves the set, checks whether a name exists, creates a protocol from a name and
 * module, and removes or swaps protocols by index.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
	using System.Collections.Generic;

    public interface ICombinedProtocol
	{
		string      Name		{ get; set; }
		bool		ChangesSaved	{ get; }
		ModuleId	ModuleID	{ get; }
		int			FileID		{ get; }

	    IProtocol AddProtocol(ModuleId moduleId);

	    void AddTest(ITestSetup testSetup, int idx);

		IList<IProtocol>	Protocols	{ get; }
		void                Delete		();
    }

    public interface ICombinedProtocolList
    {
        int Count { get; }

        void Load();
        bool Contains(string name);
        ICombinedProtocol NewCombinedProtocol(string name, ModuleId module);
        void RemoveCombinedProtocol(int index);
        void Swap(int combinedProtocol1Index, int combinedProtocol2Index);
        void Save();
        IEnumerable<ICombinedProtocol> Protocols { get;}
    }
}
