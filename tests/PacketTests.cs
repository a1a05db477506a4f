/*
 * Round-trips packet structs through ByteUtil and checks how long receipts are split. ToBytes then
 * FromBytes must return equal fields, and converting the result again must give identical bytes.
 * The expected lengths show the layout is packed, with no padding between fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

public class PacketTests
{
    [Fact]
    public void StringFieldsSurviveConversion()
    {
        sCS_LOGIN_REQUEST msg = new sCS_LOGIN_REQUEST();
        msg.Init();
        // Only the first bytes of each fixed-size buffer are written. The rest stay as Init left
        // them.
        Encoding.UTF8.GetBytes("abcdefghijkl", 0, 12, msg.UserID, 0);
        Encoding.UTF8.GetBytes("pass", 0, 4, msg.UserPW, 0);

        byte[] body = ByteUtil.ToBytes(msg);
        // The body is just the two fixed buffers, MAX_ID_LENGTH plus HASH_PASSWORD_LENGTH bytes,
        // with nothing else around them.
        Assert.Equal(Define.MAX_ID_LENGTH + Define.HASH_PASSWORD_LENGTH, body.Length);

        sCS_LOGIN_REQUEST back = ByteUtil.FromBytes<sCS_LOGIN_REQUEST>(body);
        string id = null, pw = null;
        ByteUtil.BytesToString(ref back.UserID, ref id);
        ByteUtil.BytesToString(ref back.UserPW, ref pw);
        Assert.Equal("abcdefghijkl", id);
        Assert.Equal("pass", pw);
        Assert.Equal(body, ByteUtil.ToBytes(back));
    }

    [Fact]
    public void IntAndBoolArraysSurviveConversion()
    {
        sCS_SHOP_BOOSTER_PACK_RESULT msg = new sCS_SHOP_BOOSTER_PACK_RESULT();
        msg.RetCode = eGameError.ERR_NOT_ENOUGH_CASHMONEY;
        msg.CardIndex = new int[] { 50102004, 2, 3, 4, -5 };
        msg.Added = new bool[] { true, false, true, false, true };

        byte[] body = ByteUtil.ToBytes(msg);
        // RetCode takes 2 bytes, five ints take 4 each, and five bools take 1 each: 2 + 20 + 5 =
        // 27.
        Assert.Equal(2 + 5 * 4 + 5, body.Length);   // packed, bool as one byte

        sCS_SHOP_BOOSTER_PACK_RESULT back = ByteUtil.FromBytes<sCS_SHOP_BOOSTER_PACK_RESULT>(body);
        Assert.Equal(msg.RetCode, back.RetCode);
        Assert.Equal(msg.CardIndex, back.CardIndex);
        Assert.Equal(msg.Added, back.Added);
        Assert.Equal(body, ByteUtil.ToBytes(back));
    }

    [Fact]
    public void ReceiptIsSplitIntoChunks()
    {
        // Two full chunks plus 345 one-byte characters must split into sizes [max, max, 345].
        // Decoding each chunk's first DataSize bytes and joining them must rebuild the receipt.
        string receipt = new string('r', 2 * Define.MAX_RECEIPT_SPLIT_DATA_SIZE + 345);
        List<sCS_NOTICE_IOS_BILLCHECK_REQUEST> parts;

        Assert.True(sCS_NOTICE_IOS_BILLCHECK_REQUEST.MakeSplitedData(receipt, out parts));
        Assert.Equal(new[] { Define.MAX_RECEIPT_SPLIT_DATA_SIZE, Define.MAX_RECEIPT_SPLIT_DATA_SIZE, 345 }, parts.Select(p => p.DataSize));
        string joined = string.Concat(parts.Select(p => Encoding.UTF8.GetString(p.Data, 0, p.DataSize)));
        Assert.Equal(receipt, joined);

        // An empty receipt and one a character over MAX_IOS_USERINFO_BUFFER_SIZE are refused.
        // Exactly the maximum is accepted and splits into max / chunk-size parts.
        Assert.False(sCS_NOTICE_IOS_BILLCHECK_REQUEST.MakeSplitedData("", out parts));
        Assert.False(sCS_NOTICE_IOS_BILLCHECK_REQUEST.MakeSplitedData(new string('r', Define.MAX_IOS_USERINFO_BUFFER_SIZE + 1), out parts));
        Assert.True(sCS_NOTICE_IOS_BILLCHECK_REQUEST.MakeSplitedData(new string('r', Define.MAX_IOS_USERINFO_BUFFER_SIZE), out parts));
        Assert.Equal(Define.MAX_IOS_USERINFO_BUFFER_SIZE / Define.MAX_RECEIPT_SPLIT_DATA_SIZE, parts.Count);
    }
}
