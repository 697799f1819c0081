/*
 * Builds the candidate move nodes for one player turn, with one generator each for adding armies,
 * exchanging, ending the turn and moving armies. Each generator first reads turn state from
 * KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB or from counter arrays and may return without adding
 * anything. It then calls EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE with the move type, runs a
 * generation call and closes with a matching finishing call. When
 * HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB is non-zero the option flag sets are reduced. Army moves go
 * through GenerateMoveNodesFromSources, which uses CollectTargetsAtDepth to find the targets
 * reachable from each source.
 */
using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.Game.Influence;
using Belmebex.Game.Influence.Move;
using Belmebex.AI_Shared;

namespace Belmebex.AI_Shared
{
	internal partial class Union
	{
		/// <summary>
		/// Returns at once when there are no armies to add, and adds nothing for statuses other
		/// than Initial and Continuous. In Initial the flags always include Max and MaxDiv2, plus
		/// MaxDiv4 when the rule cap per territory is at least 8 and MaxDiv8 when it is at least
		/// 16. For example, a cap of 12 adds MaxDiv4 only, and a cap of 20 adds both.
		/// </summary>
		private void GenerateAddArmiesNodes()
		{
			if (this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.ArmiesToAdd == 0)
			{
				return;
			}
			// Read before any generation runs; it is later passed to
			// CNOOJPADPIGECEMGGMEIMKHEMEHHGBGEHOOP as the army count.
			int armiesToAdd = this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.ArmiesToAdd;
			this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.AddArmies);
			if (this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStatus == GameStatusType.Initial)
			{
				Node.GenerateNodesAddArmiesType generateNodesAddArmiesType = Node.GenerateNodesAddArmiesType.None;
				if (this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStateConstant.RuleProfile.PlacingArmiesMaxPerTerritory >= 8)
				{
					generateNodesAddArmiesType |= Node.GenerateNodesAddArmiesType.MaxDiv4;
				}
				if (this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStateConstant.RuleProfile.PlacingArmiesMaxPerTerritory >= 16)
				{
					generateNodesAddArmiesType |= Node.GenerateNodesAddArmiesType.MaxDiv8;
				}
				// The conquer-based variants are requested only when
				// HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB is zero; otherwise only the size splits are
				// used.
				if (this.HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB == 0)
				{
					this.FIOAHEBCMPDAKNAKLNDGKNLABPKMKBCIDMBM(Node.GenerateNodesAddArmiesType.Max | Node.GenerateNodesAddArmiesType.MaxDiv2 | generateNodesAddArmiesType | Node.GenerateNodesAddArmiesType.ConquerEntireChain | Node.GenerateNodesAddArmiesType.ConquerMaxCardsPerTurn | Node.GenerateNodesAddArmiesType.ConquerOccupyEntireChain | Node.GenerateNodesAddArmiesType.ConquerOccupyEntireChain_LimitContinent, this.DBIJMBNIHDKIFPMLELAHKHLJECCLMFNNANBF);
				}
				else
				{
					this.FIOAHEBCMPDAKNAKLNDGKNLABPKMKBCIDMBM(Node.GenerateNodesAddArmiesType.Max | Node.GenerateNodesAddArmiesType.MaxDiv2 | generateNodesAddArmiesType, this.DBIJMBNIHDKIFPMLELAHKHLJECCLMFNNANBF);
				}
				this.EABBKHLCHFBAIHOFHEGMJJLJPACMPDCAEENC();
				return;
			}
			if (this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStatus == GameStatusType.Continuous)
			{
				int num = this.FBKMGHBOMIFGINIAKGNMLKCMMEAPCBIFGEAE(MoveType.AddArmies);
				// AGJONDOFAKLHNABCEOGBIOHDLIFHJICNKOGH is set as soon as this block is entered, so
				// the block runs at most once while that field stays true.
				if (this.DJGBGJEMCKJDKANCJEEGKEHCPOPHHPDAHPMO && !this.AGJONDOFAKLHNABCEOGBIOHDLIFHJICNKOGH)
				{
					this.AGJONDOFAKLHNABCEOGBIOHDLIFHJICNKOGH = true;
					FastArrayList_Int32 fastArrayList_Int = this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD();
					FastArrayList_Int32 fastArrayList_Int2 = this.OJKOMAOIHFNDPHNKALBHPPIGPAMGEFDAHILO();
					// num2 marks where the new nodes begin, so that the nodes added by this pass
					// fill the range [num2, num3) and can be sorted apart from older ones.
					int num2 = this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Count;
					this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Clear();
					this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Add(fastArrayList_Int);
					this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Add(fastArrayList_Int2);
					this.FIOAHEBCMPDAKNAKLNDGKNLABPKMKBCIDMBM(Node.GenerateNodesAddArmiesType.Max, this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK);
					this.EABBKHLCHFBAIHOFHEGMJJLJPACMPDCAEENC();
					int num3 = this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Count;
					// Only the nodes just produced are sorted with the comparer
					// KHMMBGPDACNIFCMPOBMAOFEIDPGBJGFKMKAJ, and earlier entries keep their order.
					this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Sort(num2, num3 - num2, this.KHMMBGPDACNIFCMPOBMAOFEIDPGBJGFKMKAJ);
					// The best-ranked nodes, as many as the first list holds, are kept, capped at
					// the range end. For example num2=10, a count of 3 and num3=12 give num4=12.
					int num4 = num2 + fastArrayList_Int.Count;
					if (num4 > num3)
					{
						num4 = num3;
					}
					for (int i = num2; i < num4; i++)
					{
						// ParametersOriginal[0] of each top node is added to
						// JODFFIILHGGGDGLFCIICLMMPCHELBNEMMMMH unless the first list already
						// contains it.
						int num5 = this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO[i].MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ParametersOriginal[0];
						if (!fastArrayList_Int.Contains(num5))
						{
							this.JODFFIILHGGGDGLFCIICLMMPCHELBNEMMMMH.Add(num5);
						}
					}
					for (int i = num4; i < num3; i++)
					{
						// Nodes past the top slice whose first parameter is outside the first list
						// are passed to OMLMKCHNENLHGBBCKMHGFIAHPEFDKKLGIMHH.
						int num6 = this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO[i].MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ParametersOriginal[0];
						if (!fastArrayList_Int.Contains(num6))
						{
							this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO[i].OMLMKCHNENLHGBBCKMHGFIAHPEFDKKLGIMHH();
						}
					}
				}
				// The list of index lists is rebuilt on every call from
				// MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD and the values gathered above, so count is
				// 2 here.
				this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Clear();
				this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Add(this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD());
				this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Add(this.JODFFIILHGGGDGLFCIICLMMPCHELBNEMMMMH);
				int count = this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Count;
				// When CNOOJPADPIGECEMGGMEIMKHEMEHHGBGEHOOP returns false, the list is replaced by
				// DBIJMBNIHDKIFPMLELAHKHLJECCLMFNNANBF alone, which leaves one list, fewer than
				// count.
				if (!this.CNOOJPADPIGECEMGGMEIMKHEMEHHGBGEHOOP(this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK, armiesToAdd))
				{
					this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Clear();
					this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Add(this.DBIJMBNIHDKIFPMLELAHKHLJECCLMFNNANBF);
				}
				if (this.HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB == 0)
				{
					// Growth beyond count means CNOOJPADPIGECEMGGMEIMKHEMEHHGBGEHOOP appended
					// lists, and then only Max is requested. Otherwise the full flag set is
					// requested.
					if (count < this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Count)
					{
						this.FIOAHEBCMPDAKNAKLNDGKNLABPKMKBCIDMBM(Node.GenerateNodesAddArmiesType.Max, this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK);
					}
					else
					{
						this.FIOAHEBCMPDAKNAKLNDGKNLABPKMKBCIDMBM(Node.GenerateNodesAddArmiesType.Max | Node.GenerateNodesAddArmiesType.MaxDiv2 | Node.GenerateNodesAddArmiesType.ConquerMaxCardsPerTurn | Node.GenerateNodesAddArmiesType.ConquerEntireChain | Node.GenerateNodesAddArmiesType.ConquerOccupyEntireChain | Node.GenerateNodesAddArmiesType.ConquerOccupyEntireChain_LimitContinent, this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK);
					}
					this.EABBKHLCHFBAIHOFHEGMJJLJPACMPDCAEENC();
					return;
				}
				if (num == 0)
				{
					if (count < this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK.Count)
					{
						this.FIOAHEBCMPDAKNAKLNDGKNLABPKMKBCIDMBM(Node.GenerateNodesAddArmiesType.Max, this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK);
					}
					else
					{
						this.FIOAHEBCMPDAKNAKLNDGKNLABPKMKBCIDMBM(Node.GenerateNodesAddArmiesType.Max, this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK);
					}
					this.EABBKHLCHFBAIHOFHEGMJJLJPACMPDCAEENC();
					return;
				}
				// A non-zero result from FBKMGHBOMIFGINIAKGNMLKCMMEAPCBIFGEAE also leads to a
				// Max-only pass over the same lists.
				this.FIOAHEBCMPDAKNAKLNDGKNLABPKMKBCIDMBM(Node.GenerateNodesAddArmiesType.Max, this.CAEMEMILNOFOELKBECBFNJFFMBOGNMKCEMNK);
				this.EABBKHLCHFBAIHOFHEGMJJLJPACMPDCAEENC();
			}
		}

		/// <summary>
		/// Runs only when JFKBOAHOCBFBLMBMEMHOHLDAOMNGKLEBPAFN returns true. The node count is
		/// recorded first, so that after the two generation calls the first newly added node, at
		/// index count, can be passed to OMLMKCHNENLHGBBCKMHGFIAHPEFDKKLGIMHH. Nothing is passed
		/// when no node was added.
		/// </summary>
		private void GenerateExchangeNodes()
		{
			if (!this.JFKBOAHOCBFBLMBMEMHOHLDAOMNGKLEBPAFN())
			{
				return;
			}
			int count = this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Count;
			this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.Exchange);
			this.KOFDNPFGELPGEOBGOEJMLDGLJNBIOMEOJADL();
			this.MEDKIHBAECEMDJELFEGIOHMPJLPDMNKANKHM();
			if (this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Count > count)
			{
				this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO[count].OMLMKCHNENLHGBBCKMHGFIAHPEFDKKLGIMHH();
			}
		}

		private void GenerateEndTurnNodes()
		{
			if (!this.JFKBOAHOCBFBLMBMEMHOHLDAOMNGKLEBPAFN())
			{
				return;
			}
			// A non-zero counter at the slot for flag value 1024 suppresses every end-turn node.
			if (this.IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[(int)UtilMathematics.FlagEnumValToSequentialVal(1024)] > 0)
			{
				return;
			}
			// Both lists are cleared and refilled here and then passed to each
			// NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA call. In every branch the second list holds
			// only HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK.
			this.MHAAFCMKPBCMGNNAFBHPFFMEAICKPLICOFNP.Clear();
			this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD.Clear();
			// The status here comes from IHIKBGEMGLMMBMCAKGFLEJBPCGOGNJJDLNLG. Initial yields a
			// single EndTurn node with a final argument of 0.
			if (this.IHIKBGEMGLMMBMCAKGFLEJBPCGOGNJJDLNLG == GameStatusType.Initial)
			{
				this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD.Add(this.HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK);
				this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.EndTurn);
				this.NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA(this.MHAAFCMKPBCMGNNAFBHPFFMEAICKPLICOFNP, this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD, EndTurnSpecialType.EndTurn, Node.GenerateNodesEndTurnSpecialType.None, 0);
				this.PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC();
			}
			if (this.IHIKBGEMGLMMBMCAKGFLEJBPCGOGNJJDLNLG == GameStatusType.Continuous)
			{
				// No end-turn node is produced in Continuous status while
				// DJGBGJEMCKJDKANCJEEGKEHCPOPHHPDAHPMO is set.
				if (this.DJGBGJEMCKJDKANCJEEGKEHCPOPHHPDAHPMO)
				{
					return;
				}
				// The branches are checked in order: the counter at the slot for flag 4, then the
				// slot for flag 8, then the PJHPGGJBGFKKDCKBGDJLJOKLCNJGLFENPMBO condition. Only
				// the first that matches generates nodes.
				if (this.COEFLMONKCLHDAIDHHKMFKNNHGCILDCPOMJE[(int)UtilMathematics.FlagEnumValToSequentialVal(4)] > 0)
				{
					this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD.Add(this.HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK);
					// Each pair generates one node whose final argument comes from
					// ODLBDDBFOMECDMEONHDLAGGKNBBIKBGIMODE and one with 0. The pair uses EndTurn
					// when no armies remain to move, otherwise TerritoryOccupy.
					if (this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.ArmiesToMove == 0)
					{
						this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.EndTurn);
						this.NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA(this.MHAAFCMKPBCMGNNAFBHPFFMEAICKPLICOFNP, this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD, EndTurnSpecialType.EndTurn, Node.GenerateNodesEndTurnSpecialType.None, this.ODLBDDBFOMECDMEONHDLAGGKNBBIKBGIMODE(this.KCHBPIGCHHIKFNDHNDGMIEMENHMFAFBMKPEN()));
						this.PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC();
						this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.EndTurn);
						this.NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA(this.MHAAFCMKPBCMGNNAFBHPFFMEAICKPLICOFNP, this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD, EndTurnSpecialType.EndTurn, Node.GenerateNodesEndTurnSpecialType.None, 0);
						this.PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC();
						return;
					}
					this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.EndTurn);
					this.NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA(this.MHAAFCMKPBCMGNNAFBHPFFMEAICKPLICOFNP, this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD, EndTurnSpecialType.TerritoryOccupy, Node.GenerateNodesEndTurnSpecialType.None, this.ODLBDDBFOMECDMEONHDLAGGKNBBIKBGIMODE(this.KCHBPIGCHHIKFNDHNDGMIEMENHMFAFBMKPEN()));
					this.PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC();
					this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.EndTurn);
					this.NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA(this.MHAAFCMKPBCMGNNAFBHPFFMEAICKPLICOFNP, this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD, EndTurnSpecialType.TerritoryOccupy, Node.GenerateNodesEndTurnSpecialType.None, 0);
					this.PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC();
					return;
				}
				else
				{
					if (this.COEFLMONKCLHDAIDHHKMFKNNHGCILDCPOMJE[(int)UtilMathematics.FlagEnumValToSequentialVal(8)] > 0)
					{
						this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD.Add(this.HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK);
						this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.EndTurn);
						this.NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA(this.MHAAFCMKPBCMGNNAFBHPFFMEAICKPLICOFNP, this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD, EndTurnSpecialType.EndTurn, Node.GenerateNodesEndTurnSpecialType.None, 0);
						this.PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC();
						return;
					}
					// Applies only when PJHPGGJBGFKKDCKBGDJLJOKLCNJGLFENPMBO is set,
					// JCKCLGDEONMJBLAOMEHNBNGHAPDEFEHONAAH is not, and
					// LNOKEAGDHCBGGBKGIFDJLHNEKNOHEPLAONIL is empty. If none of the three branches
					// matches, no node is added.
					if (this.PJHPGGJBGFKKDCKBGDJLJOKLCNJGLFENPMBO && !this.JCKCLGDEONMJBLAOMEHNBNGHAPDEFEHONAAH && this.LNOKEAGDHCBGGBKGIFDJLHNEKNOHEPLAONIL.Count == 0)
					{
						this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD.Add(this.HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK);
						this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.EndTurn);
						this.NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA(this.MHAAFCMKPBCMGNNAFBHPFFMEAICKPLICOFNP, this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD, EndTurnSpecialType.EndTurn, Node.GenerateNodesEndTurnSpecialType.None, this.ODLBDDBFOMECDMEONHDLAGGKNBBIKBGIMODE(this.KCHBPIGCHHIKFNDHNDGMIEMENHMFAFBMKPEN()));
						this.PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC();
						this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.EndTurn);
						this.NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA(this.MHAAFCMKPBCMGNNAFBHPFFMEAICKPLICOFNP, this.PGKDLNGMHGNDGGHINGCHLNDFEEECCEKECNHD, EndTurnSpecialType.EndTurn, Node.GenerateNodesEndTurnSpecialType.None, 0);
						this.PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC();
						return;
					}
				}
			}
		}

		/// <summary>
		/// Nothing is generated when the player cannot move or the status is Initial. The
		/// source-to-target pass from MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD to
		/// APGHKIHNFIPHHGHPFDNCPJHAPACMMKOHKEKN always runs. The extra passes run only when flag is
		/// false, and the EAHKGPMGEHGNNIMPOCIALEPHJOGPKHKKICNI-to-itself pass runs only when
		/// HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB is zero.
		/// </summary>
		private void GenerateMoveArmiesNodes()
		{
			if (!this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.CanMove())
			{
				return;
			}
			if (this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStatus == GameStatusType.Initial)
			{
				return;
			}
			if (this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStatus == GameStatusType.Continuous)
			{
				this.APGHKIHNFIPHHGHPFDNCPJHAPACMMKOHKEKN();
				_ = this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.ArmiesToMove;
				bool flag = false;
				// flag is true only if the slot-1024 counter is zero, the player can attack, and
				// has not yet attacked, reinforced or handed in cards. Those are the cases where
				// the extra move passes are skipped.
				if (this.IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[(int)UtilMathematics.FlagEnumValToSequentialVal(1024)] == 0 && this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.CanAttack() && !this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.HasAttacked && !this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.HasReinforced && !this.KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.HasHandedInCards)
				{
					flag = true;
				}
				this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.MoveArmies);
				int count = this.FBKMGHBOMIFGINIAKGNMLKCMMEAPCBIFGEAE(MoveType.MoveArmies);
				if (this.HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB == 0)
				{
					// These option sets are passed unchanged to every pass, each with int.MinValue
					// and int.MaxValue as the path-length and army limits.
					Node.GenerateNodesMoveType k = Node.GenerateNodesMoveType.ConquerMaxCardsPerTurn | Node.GenerateNodesMoveType.ConquerEntireChain | Node.GenerateNodesMoveType.ConquerOccupyEntireChain | Node.GenerateNodesMoveType.ConquerOccupyEntireChain_LimitContinent | Node.GenerateNodesMoveType.Max | Node.GenerateNodesMoveType.MaxDiv2;
					this.GenerateMoveNodesFromSources(k, this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD(), this.APGHKIHNFIPHHGHPFDNCPJHAPACMMKOHKEKN(), int.MinValue, int.MaxValue);
					if (!flag)
					{
						this.GenerateMoveNodesFromSources(k, this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD(), this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD(), int.MinValue, int.MaxValue);
						this.GenerateMoveNodesFromSources(k, this.EAHKGPMGEHGNNIMPOCIALEPHJOGPKHKKICNI(), this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD(), int.MinValue, int.MaxValue);
						this.GenerateMoveNodesFromSources(k, this.EAHKGPMGEHGNNIMPOCIALEPHJOGPKHKKICNI(), this.EAHKGPMGEHGNNIMPOCIALEPHJOGPKHKKICNI(), int.MinValue, int.MaxValue);
						return;
					}
				}
				else
				{
					Node.GenerateNodesMoveType k2 = Node.GenerateNodesMoveType.Max | Node.GenerateNodesMoveType.MaxDiv2;
					this.GenerateMoveNodesFromSources(k2, this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD(), this.APGHKIHNFIPHHGHPFDNCPJHAPACMMKOHKEKN(), int.MinValue, int.MaxValue);
					if (!flag)
					{
						this.GenerateMoveNodesFromSources(k2, this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD(), this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD(), int.MinValue, int.MaxValue);
						this.GenerateMoveNodesFromSources(k2, this.EAHKGPMGEHGNNIMPOCIALEPHJOGPKHKKICNI(), this.MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD(), int.MinValue, int.MaxValue);
					}
				}
			}
		}

		/// <summary>
		/// HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI is cleared on entry and marks the sources that
		/// found no targets. With num fixed at 1 the depth loop runs once, at depth 1, and flag
		/// would end it early after a pass that produced nothing. Each source with targets becomes
		/// a one-element source list. Its nodes are generated between
		/// EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE and CDJNMNPDEOJJIEJPHDJNDBBDLPLLKKDDIDFG.
		/// </summary>
		internal void GenerateMoveNodesFromSources(Node.GenerateNodesMoveType opts, FastArrayList_Int32_ReadOnly sourceIndices, FastArrayList_Int32_ReadOnly targetIndices, int maxPathLength, int maxTotalArmies)
		{
			Array.Clear(this.HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI, 0, this.HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI.Length);
			int num = 1;
			bool flag = true;
			for (int i = 1; flag && i <= num; i++)
			{
				flag = false;
				int[] array = sourceIndices.Array;
				int count = sourceIndices.Count;
				for (int j = 0; j < count; j++)
				{
					int num2 = array[j];
					// A source already marked is skipped, so one that found no targets is never
					// searched again during this call.
					if (!this.HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI[num2])
					{
						// The check is skipped for the first source pass when
						// HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB is zero. When
						// OJJNKOIGIFKANGCMBBEKEFJCOJOLJDLCMOEH returns true, the whole generation
						// stops, including for the remaining sources.
						if (this.HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB > 0 || i > 1)
						{
							if (this.OJJNKOIGIFKANGCMBBEKEFJCOJOLJDLCMOEH())
							{
								return;
							}
						}
						// The target buffer is reused for each source and must be cleared before
						// collecting into it.
						this.NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO.Clear();
						this.CollectTargetsAtDepth(num2, num2, i, targetIndices);
						if (this.NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO.Count == 0)
						{
							this.HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI[num2] = true;
						}
						else
						{
							flag = true;
							this.FCCADPECBJPGHCBIBLFINBKLNLOOCPCLBCDA.Clear();
							this.FCCADPECBJPGHCBIBLFINBKLNLOOCPCLBCDA.Add(num2);
							this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.MoveArmies);
							this.HAJJLICBHJHMPAKFHCHNDLHMADMCPLFMDKNE(opts, this.FCCADPECBJPGHCBIBLFINBKLNLOOCPCLBCDA, this.NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO, maxPathLength, maxTotalArmies);
							this.CDJNMNPDEOJJIEJPHDJNDBBDLPLLKKDDIDFG();
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the Next lists of the influence table row for origin, lowering depth by one per
		/// step. When depth reaches 0 it appends currentTID to NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO
		/// if targetIndices contains it. With depth 1, each direct Next entry of origin that is a
		/// target is appended. The append has no duplicate check, so a target reached along two
		/// paths is added twice. Recursion depth equals the depth argument.
		/// </summary>
		private void CollectTargetsAtDepth(int origin, int currentTID, int depth, FastArrayList_Int32_ReadOnly targetIndices)
		{
			if (depth == 0)
			{
				if (targetIndices.Contains(currentTID))
				{
					this.NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO.Add(currentTID);
				}
				return;
			}
			Belmebex.Game.Influence.Move.Influence influenceLocalUsed = this.LJOOMNJDEEIFICJGEIOKDCBKJBNBNNJGHDIA.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB[origin, currentTID];
			int[] array = influenceLocalUsed.Next.Array;
			int count = influenceLocalUsed.Next.Count;
			for (int i = 0; i < count; i++)
			{
				this.CollectTargetsAtDepth(origin, array[i], depth - 1, targetIndices);
			}
		}
	}
}
