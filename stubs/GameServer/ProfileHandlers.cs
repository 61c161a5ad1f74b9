// Stands in for the game's server: signature, voice text, head photo, photos, and messages with
// their likes and comments.
using Common;
using MiteVia;

namespace GameServer
{
    public static class ProfileHandlers
    {
        public static void Reg()
        {
            HttpChannel.On<PK_Set_SignName_MiteVia_CMD>(Set_SignName);
            HttpChannel.On<PK_Set_TalkStr_MiteVia_CMD>(Set_TalkStr);
            HttpChannel.On<PK_Set_HeadPhoto_MiteVia_CMD>(Set_HeadPhoto);
            HttpChannel.On<PK_Photo_Add_MiteVia_CMD>(Photo_Add);
            HttpChannel.On<PK_Photo_Remove_MiteVia_CMD>(Photo_Remove);
            HttpChannel.On<PK_Message_Add_MiteVia_CMD>(Message_Add);
            HttpChannel.On<PK_Message_Remove_MiteVia_CMD>(Message_Remove);
            HttpChannel.On<PK_Message_Like_MiteVia_CMD>(Message_Like);
            HttpChannel.On<PK_Message_AddSub_MiteVia_CMD>(Message_AddSub);
        }

        static void Set_SignName(PK_Set_SignName_MiteVia_CMD pk, Reply reply)
        {
            reply.Me.SignName = pk.SignName;
            reply.Add(new PK_Set_SignName_MiteVia_CMD { SignName = pk.SignName });
        }

        static void Set_TalkStr(PK_Set_TalkStr_MiteVia_CMD pk, Reply reply)
        {
            reply.Me.TalkStr = pk.TalkStr;
            reply.Add(new PK_Set_TalkStr_MiteVia_CMD { TalkStr = pk.TalkStr });
        }

        static void Set_HeadPhoto(PK_Set_HeadPhoto_MiteVia_CMD pk, Reply reply)
        {
            if (!GlobalFunc.Set_HeadPhoto(pk.DefaultPhotoStr, pk.PhotoIndex, reply.Me))
            {
                reply.Error("头像设置失败");
                return;
            }
            reply.Add(new PK_Set_HeadPhoto_MiteVia_CMD { PhotoIndex = pk.PhotoIndex, DefaultPhotoStr = pk.DefaultPhotoStr });
        }

        static void Photo_Add(PK_Photo_Add_MiteVia_CMD pk, Reply reply)
        {
            reply.Me.PhotoList.Add(new PhotoData { PhotoStr = pk.PhotoStr, CanUse = true });
            reply.Add(new PK_Photo_Add_MiteVia_CMD { PhotoStr = pk.PhotoStr });
        }

        static void Photo_Remove(PK_Photo_Remove_MiteVia_CMD pk, Reply reply)
        {
            if (pk.PhotoIndex < 0 || pk.PhotoIndex >= reply.Me.PhotoList.Count)
            {
                reply.Error("该照片不存在");
                return;
            }
            reply.Me.PhotoList.RemoveAt(pk.PhotoIndex);
            reply.Add(new PK_Photo_Remove_MiteVia_CMD { PhotoIndex = pk.PhotoIndex });
        }

        static void Message_Add(PK_Message_Add_MiteVia_CMD pk, Reply reply)
        {
            reply.Me.MessageList.Add(pk.messageData);
            reply.Add(new PK_Message_Add_MiteVia_CMD { messageData = pk.messageData });
        }

        static void Message_Remove(PK_Message_Remove_MiteVia_CMD pk, Reply reply)
        {
            if (pk.RemoveIndex < 0 || pk.RemoveIndex >= reply.Me.MessageList.Count)
            {
                reply.Error("该留言不存在");
                return;
            }
            reply.Me.MessageList.RemoveAt(pk.RemoveIndex);
            reply.Add(new PK_Message_Remove_MiteVia_CMD { RemoveIndex = pk.RemoveIndex });
        }

        /// <summary>The sender's like joins the message's like list.</summary>
        static void Message_Like(PK_Message_Like_MiteVia_CMD pk, Reply reply)
        {
            MessageData message = FindMessage(pk.OtherUserID, pk.MessageIndex, reply);
            if (message == null)
                return;
            message.LikeList[reply.Me._id] = State.AsFriend(reply.Me, MiteVia.FriendType.Type_Like);
            reply.Add(new PK_Message_Like_MiteVia_CMD { OtherUserID = pk.OtherUserID, MessageIndex = pk.MessageIndex, messageData = message });
            TellOwner(pk.OtherUserID, reply);
        }

        /// <summary>A comment, signed with the sender's id and name, joins the message's comments.</summary>
        static void Message_AddSub(PK_Message_AddSub_MiteVia_CMD pk, Reply reply)
        {
            MessageData message = FindMessage(pk.OtherUserID, pk.MessageIndex, reply);
            if (message == null)
                return;
            MessageSubData sub = new MessageSubData { UserID = reply.Me._id, Name = reply.Me.PlayerName, TalkStr = pk.messageSubData.TalkStr };
            message.MessageSubList.Add(sub);
            reply.Add(new PK_Message_AddSub_MiteVia_CMD { OtherUserID = pk.OtherUserID, MessageIndex = pk.MessageIndex, messageSubData = sub, messageData = message });
            TellOwner(pk.OtherUserID, reply);
        }

        static MessageData FindMessage(int ownerId, int index, Reply reply)
        {
            PlayerData owner = State.Find(ownerId);
            if (owner == null || index < 0 || index >= owner.MessageList.Count)
            {
                reply.Error("该留言不存在");
                return null;
            }
            return owner.MessageList[index];
        }

        /// <summary>
        /// The owner's next reply carries the owner's own data, which replaces the client's copy
        /// as the client's periodic self-refresh does.
        /// </summary>
        static void TellOwner(int ownerId, Reply reply)
        {
            if (ownerId == reply.Me._id)
                return;
            State.Push(ownerId, new PK_GetOtherPlayerInfo_MiteVia_CMD { OtherUserID = ownerId, IsShow = false, OtherPlayerData = State.Find(ownerId) });
        }
    }
}
