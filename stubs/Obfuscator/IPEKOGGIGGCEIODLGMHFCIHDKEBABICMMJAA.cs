// Stand-in for the module-initialisation call the obfuscator put at the start of the obfuscated
// constructors (CIDGIJFDHDKCCOLMJKDNFABDKHHJBJJABPEP.IPEKOGGIGGCEIODLGMHFCIHDKEBABICMMJAA.LBOIDLAKFMBOBLCBNKKALCALPGAHIMAANHBD()).
// The obfuscated build set up its string and resource decryption there; the source holds nothing to set up.
namespace CIDGIJFDHDKCCOLMJKDNFABDKHHJBJJABPEP
{
	public static class IPEKOGGIGGCEIODLGMHFCIHDKEBABICMMJAA
	{
		public static void LBOIDLAKFMBOBLCBNKKALCALPGAHIMAANHBD()
		{
		}
	}
}
