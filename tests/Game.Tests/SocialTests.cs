/*
 * Drives the garage's social screens by feeding server events and answers through the host,
 * pressing dialog buttons and typing into inputs. Each test then checks printed dialog fields, the
 * requests HostTests recorded and the state on Rc.Instance. Most tests start from
 * HostTests.Garage. Tests that need a particular login call HostTests.Run with their own Login
 * answer, such as a chat ban or a clan id. c_clan is the clan info answer used by the clan test.
 */
using System.Collections.Generic;
using MMO.Client.Unity.Reseption;
using MMO.Common.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The garage's chat, friends, groups and clans, tapped from the example's command line after the
    // stand-in server logs in the sample account (Sample 1001, with the friend Buddy 1002 online)
    public class SocialTests
    {
        /// <summary>
        /// Clan info: led by account 1001, score 40, with two members, ids 1001 and 8.
        /// </summary>
        const string c_clan = "{\"m_name\":\"Wolves\",\"m_leaderId\":1001,\"m_score\":40,\"m_members\":[{\"m_id\":1001,\"m_name\":\"Sample\"},{\"m_id\":8,\"m_name\":\"Bob\"}]}";

        [Fact]
        public void ChatShowsTheOpenChannelAndSendsTypedMessages()
        {
            // The channel 1 message is shown and the channel 2 one is not. An empty submit sends
            // nothing, and the typed text is sent on channel 1.
            string output = HostTests.Garage("event", "Rc2Cl_ChatMessage", "{\"m_channelId\":1,\"m_name\":\"Bob\",\"m_message\":\"hi all\",\"m_messageId\":5}",
                "event", "Rc2Cl_ChatMessage", "{\"m_channelId\":2,\"m_name\":\"Eve\",\"m_message\":\"elsewhere\"}", "frames", "3", "print", "ChatView",
                "type", "ChatView.m_input", "", "call", "ChatView.OnSubmitMessage",
                "type", "ChatView.m_input", "hello", "call", "ChatView.OnSubmitMessage");

            // The client reported channel 1 as its chat state.
            Assert.Equal(1, HostTests.Sent<Cl2Rc_ChatState.Request>(EType.Cl2Rc_ChatState).m_iChatChannelId);
            Assert.Contains("  m_message: hi all", output);
            Assert.DoesNotContain("elsewhere", output);
            // Only the non-empty message went out.
            Assert.Equal(1, HostTests.Count(EType.Cl2Rc_ChatMessage));
            Cl2Rc_ChatMessage.Request sent = HostTests.Sent<Cl2Rc_ChatMessage.Request>(EType.Cl2Rc_ChatMessage);
            Assert.Equal("hello", sent.m_message);
            Assert.Equal(1, sent.m_iChannelId);
        }

        [Fact]
        public void PersonalMessageStaysUnreadUntilItsChannelOpens()
        {
            // A personal message (type 1) on channel 1002 from account 1002 stays unread after the
            // friends list opens, and its list entry shows the unread mark.
            HostTests.Garage("event", "Rc2Cl_ChatMessage", "{\"m_messageType\":1,\"m_channelId\":1002,\"m_name\":\"Buddy\",\"m_message\":\"psst\",\"m_messagerAccId\":1002}",
                "call", "SocialDlg.OnPressOpenFriends", "frames", "3");
            Assert.Contains(1002, Rc.Instance.NotReadedMessages);
            Assert.True(Object.FindObjectOfType<UI.Social.Friends.FriendListItem>().m_noReadedMsg.gameObject.activeSelf);

            string output = HostTests.Continue("call", "FriendListItem[Buddy].OnPress", "frames", "2", "print", "FriendInfoDlg");

            // Pressing the friend's entry opens their info, which shows the message and empties
            // the unread set.
            Assert.Empty(Rc.Instance.NotReadedMessages);
            Assert.Contains("  m_message: psst", output);
        }

        [Fact]
        public void ChatBanShowsItsEndTimeAndSendsNothing()
        {
            // Login with a 30-minute chat ban and no clan or friends.
            string login = "{\"m_eLoginType\":\"LoginType_Base\",\"m_sales\":{},\"m_iChatBannedMinutesTime\":30,\"m_vehicles\":{},\"m_friends\":{},\"m_friendsStates\":{}}";
            string output = HostTests.Run(0, "answer", "Login", login, "wait", "MechAngar", "type", "ChatView.m_input", "hello", "call", "ChatView.OnSubmitMessage", "frames", "2", "print", "ChatView");

            // Skips the 27 characters of "banned from the chat until " and keeps the rest of that
            // line.
            string until = output.Substring(output.IndexOf("banned from the chat until ") + 27).Split('\n')[0].Trim();
            // Expected to be the short date of the local clock plus 30 minutes.
            Assert.Equal(System.DateTime.Now.AddMinutes(30).ToShortDateString(), until);
            Assert.Equal(0, HostTests.Count(EType.Cl2Rc_ChatMessage));
        }

        [Fact]
        public void NameMenuInvitesThatAccount()
        {
            // Each name press picks the account for the invite that follows: 1005 as friend, 1006
            // to the group and 1007 to the clan.
            HostTests.Garage("call", "ChatView.OnPressName", "1005", "Eve", "call", "ChatView.OnPressInviteToFriend",
                "call", "ChatView.OnPressName", "1006", "Fay", "call", "ChatView.OnPressInviteToGroup",
                "call", "ChatView.OnPressName", "1007", "Gus", "call", "ChatView.OnPressInviteToClan");

            Assert.Equal(1005, HostTests.Sent<Cl2Rc_TryAddFriend.Request>(EType.Cl2Rc_TryAddFriend).m_id);
            Assert.Equal(1006, HostTests.Sent<Cl2Rc_TryAddToGroup.Request>(EType.Cl2Rc_TryAddToGroup).m_id);
            Assert.Equal(1007, HostTests.Sent<Cl2Rc_InviteToClan.Request>(EType.Cl2Rc_InviteToClan).m_playerId);
        }

        [Fact]
        public void FindFriendByNameAndAddIt()
        {
            // A two-letter search is refused with a message and not sent. The three-letter search
            // is sent, and its one result is added by id 1003.
            string output = HostTests.Garage("call", "SocialDlg.OnPressOpenFindFriendDlg", "type", "FindFriendDlg.m_inputName", "Bo", "call", "FindFriendDlg.OnPressFind", "print", "FindFriendDlg",
                "answer", "Cl2Rc_FindFriend", "{\"m_arNames\":{\"1003\":\"Bobby\"}}", "type", "FindFriendDlg.m_inputName", "Bob", "call", "FindFriendDlg.OnPressFind",
                "frames", "1", "print", "FindFriendDlg", "call", "FindFriendDlg.OnPressAdd", "@FindFriendItem");

            Assert.Contains("m_msg: At least 3 letters!", output);
            Assert.Equal(1, HostTests.Count(EType.Cl2Rc_FindFriend));
            Assert.Contains("  m_name: Bobby", output);
            Assert.Equal(1003, HostTests.Sent<Cl2Rc_TryAddFriend.Request>(EType.Cl2Rc_TryAddFriend).m_id);
        }

        [Fact]
        public void FriendListSortsOnlineFirstAndRemovesAFriend()
        {
            // Friend 1003 arrives offline, then 1002 goes offline and 1003 online, and the list is
            // printed online first. Friend 1002 is then selected and removed.
            string output = HostTests.Garage("call", "SocialDlg.OnPressOpenFriends", "frames", "2",
                "event", "Rc2Cl_ChangeFriendState", "{\"m_friendId\":1003,\"m_online\":false,\"m_friend\":true,\"m_name\":\"Bobby\"}", "frames", "1",
                "event", "Rc2Cl_ChangeFriendState", "{\"m_friendId\":1002,\"m_online\":false,\"m_friend\":true,\"m_name\":\"Buddy\"}",
                "event", "Rc2Cl_ChangeFriendState", "{\"m_friendId\":1003,\"m_online\":true,\"m_friend\":true,\"m_name\":\"Bobby\"}", "frames", "1", "print", "FriendList",
                "answer", "Cl2Rc_DeleteFriend", "{\"m_success\":true,\"m_friendId\":1002}", "call", "FriendListItem[Buddy].OnPress", "call", "FriendList.OnPressRemoveFriend", "frames", "2");

            // Printed lines end with the platform's newline, so \n is replaced.
            Assert.Contains("FriendList:\n  m_name: Bobby\n  m_name: Buddy".Replace("\n", System.Environment.NewLine), output);
            Assert.Equal(1002, HostTests.Sent<Cl2Rc_DeleteFriend.Request>(EType.Cl2Rc_DeleteFriend).m_friendId);
            // Only friend 1003 remains, both on Rc.Instance and in the list.
            Assert.Equal("Bobby", Assert.Single(Rc.Instance.Friends).name);
            Assert.Single(Object.FindObjectsOfType<UI.Social.Friends.FriendListItem>());
        }

        [Fact]
        public void FriendAndGroupRequestsAnsweredOk()
        {
            // A friend request from 1004 and a group request from 1005 get 70 frames to show and
            // are both accepted. The friend box is then printed again.
            string output = HostTests.Garage("event", "Rc2Cl_AddFriendRequest", "{\"m_senderAccId\":1004,\"m_senderName\":\"Dee\"}",
                "event", "Rc2Cl_GroupRequest", "{\"m_accId\":1005,\"m_name\":\"Eve\"}", "frames", "70",
                "print", "FriendRequestMessageBox", "print", "GroupRequestMessageBox",
                "call", "FriendRequestMessageBox.OnPressOk", "call", "GroupRequestMessageBox.OnPressOk", "frames", "1", "print", "FriendRequestMessageBox");

            Assert.Contains("m_frienName: Dee", output);
            Assert.Contains("m_frienName: Eve", output);
            // The last block before the level line is the bare FriendRequestMessageBox header, so
            // after OK it prints no fields.
            Assert.EndsWith("FriendRequestMessageBox:", output.Substring(0, output.IndexOf("Level: MechAngar")).TrimEnd());
            Assert.Equal(1004, HostTests.Sent<Cl2Rc_AddFriendSuccess.Request>(EType.Cl2Rc_AddFriendSuccess).m_id);
            Assert.Equal(1005, HostTests.Sent<Cl2Rc_AddToGroupSuccess.Request>(EType.Cl2Rc_AddToGroupSuccess).m_id);
        }

        [Fact]
        public void GroupDialogShowsMembersClosesWithTheGroupAndLeaves()
        {
            // Account 1002 at state 0 and 1001 at state 4 make a two-member group. The exit button
            // sends EG_LEAVE, and state 1 for 1002 leaves GroupDlg with no members to print.
            string output = HostTests.Garage("event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":1002,\"m_state\":0,\"m_name\":\"Buddy\"}",
                "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":1001,\"m_state\":4,\"m_name\":\"Sample\"}", "frames", "70", "print", "GroupDlg",
                "call", "GroupDlg.OnPressExitGroup", "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":1002,\"m_state\":1}", "frames", "2", "print", "GroupDlg");

            Assert.Contains("GroupDlg:\n  m_name: Buddy\n  m_name: Sample\n".Replace("\n", System.Environment.NewLine), output);
            Assert.Equal((byte)EGroupAction.EG_LEAVE, HostTests.Sent<Cl2Rc_GroupAction.Request>(EType.Cl2Rc_GroupAction).m_action);
            Assert.Contains("GroupDlg:" + System.Environment.NewLine + "Level", output);
        }

        [Fact]
        public void CreateClanShowsEachRefusal()
        {
            // Messages are indexed by return code. Index 0 is null because code 0 is the success
            // case tested below.
            string[] messages = { null, "Unknown error!:( Relogin or try later.", "Invalid symbol in NAME!", "Invalid symbol in SHORT NAME!",
                "A clan with that NAME already exists!", "A clan with that SHORT NAME already exists!", "You Not VIP!" };
            // Each code from 1 to 6 gets its own garage run and must print its message as m_err.
            for (int code = 1; code < messages.Length; code++)
            {
                string output = HostTests.Garage("call", "ClanDlg.OnPressCreateClan", "frames", "1", "type", "CreateClanDlg.m_clanName", "Wolves", "type", "CreateClanDlg.m_clanShortName", "WLF",
                    "answer", "Cl2Rc_TryCreateClan", "{\"m_retCode\":" + code + "}", "call", "CreateClanDlg.OnPressCreateClan", "frames", "1", "print", "CreateClanDlg");
                Assert.Contains("m_err: " + messages[code], output);
            }
            // The short name is sent as typed.
            Assert.Equal("WLF", HostTests.Sent<Cl2Rc_TryCreateClan.Request>(EType.Cl2Rc_TryCreateClan).m_shortName);

            // Code 0 with clan id 5 closes the create dialog.
            HostTests.Garage("call", "ClanDlg.OnPressCreateClan", "frames", "1", "answer", "Cl2Rc_TryCreateClan", "{\"m_retCode\":0,\"m_clanId\":5}", "call", "CreateClanDlg.OnPressCreateClan", "frames", "1");
            Assert.Null(Object.FindObjectOfType<UI.Clan.CreateClanDlg>());
        }

        [Fact]
        public void MyClanShowsMembersKicksAndLeaves()
        {
            // Login with clan id 3 so the clan pages have a clan to load.
            string login = "{\"m_eLoginType\":\"LoginType_Base\",\"m_sales\":{},\"m_iAccontId\":1001,\"m_clanId\":3,\"m_vehicles\":{},\"m_friends\":{},\"m_friendsStates\":{}}";
            string output = HostTests.Run(0, "answer", "Login", login, "answer", "Cl2Rc_GetClanInfo", c_clan, "answer", "Cl2Rc_KickFromClan", "{}",
                "answer", "Cl2Rc_GetTopClans", "{\"m_clans\":[{\"m_name\":\"Bears\",\"m_members\":9,\"m_score\":30}]}",
                "wait", "MechAngar", "frames", "1", "print", "TopClansView", "call", "ClanDlg.OnPressMyClan", "frames", "2", "print", "MyClanInfo",
                "call", "MembersListItem[Bob].OnPressKick", "frames", "2", "call", "MyClanInfo.OnPressLeave");

            // The top clans list prints each clan's name followed by its member count.
            Assert.Contains("  m_name: Bears" + System.Environment.NewLine + "  m_mambers: 9", output);
            Assert.Contains("Leader: Sample", output);
            Assert.Contains("  m_name: Bob", output);
            Assert.Equal("Wolves", Rc.Instance.ClanInfo.m_name);
            // Three clan info requests and two kicks. The last kick carries 1001, the account's
            // own id, so leaving also goes out as a kick.
            Assert.Equal(3, HostTests.Count(EType.Cl2Rc_GetClanInfo));
            Assert.Equal(2, HostTests.Count(EType.Cl2Rc_KickFromClan));
            Assert.Equal(1001, HostTests.Sent<Cl2Rc_KickFromClan.Request>(EType.Cl2Rc_KickFromClan).m_playerId);
            // After leaving, the clan dialog is gone.
            Assert.Null(Object.FindObjectOfType<UI.Clan.ClanDlg>());
        }

        [Fact]
        public void UserInfoAddsThatUserAsFriend()
        {
            // Sets the dialog's Id through its property setter, then asks to add that user.
            HostTests.Garage("call", "UserInfoDlg.set_Id", "1009", "call", "UserInfoDlg.OnPressAddToFriend");

            Assert.Equal(1009, HostTests.Sent<Cl2Rc_TryAddFriend.Request>(EType.Cl2Rc_TryAddFriend).m_id);
        }

        [Fact]
        public void ReviewModeRefusesSocialOperationsWithoutAThrow()
        {
            // In review mode, chat, friend search and clan creation are each tried. The find
            // dialog shows the red refusal text, and the output must contain no exception.
            string output = HostTests.Run(0, "AppleReviewMode_v1.0=true", "wait", "MechAngar", "frames", "2", "type", "ChatView.m_input", "hi", "call", "ChatView.OnSubmitMessage",
                "call", "SocialDlg.OnPressOpenFindFriendDlg", "type", "FindFriendDlg.m_inputName", "Bobby", "call", "FindFriendDlg.OnPressFind",
                "call", "ClanDlg.OnPressMyClan", "call", "ClanDlg.OnPressCreateClan", "frames", "1", "call", "CreateClanDlg.OnPressCreateClan", "frames", "2", "print", "FindFriendDlg");

            Assert.Contains("m_msg: <color=#FF0000>Unknown error, try later.</color>", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
