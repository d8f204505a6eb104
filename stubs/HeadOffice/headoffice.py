#!/usr/bin/env python3
"""Stand-in for the head office's cloud web API (Constants.SERVER_URL), for runs and tests only.

The real head-office server commands the stores' machines and can't be had here. This plain HTTP
server listens on 127.0.0.1 (port: --port, default 18081) and answers the paths that
ComBusinessLayer/src/WebApiBusiness calls, in the reply shapes that code reads. Its data comes
from seed.json beside it and from what the requests write: a login checks the seeded users, the
table download pages through the seeded tables, an uploaded order is kept and can be read back
through the order and report queries, members can be added, queried, recharged
and have their password changed. Payment checks reached
through the head office (DouYin coupons) never pass: they answer not verified / unpaid.
Any other path gets a plain success reply; what it posts is kept under that path and returned as
its data on the next call. The office's file server (FTP, --ftp-port, a free port unless given)
keeps the archives that the log upload sends. Nothing is written to disk.

Run:  python3 stubs/HeadOffice/headoffice.py --port 18081 [--ftp-port 18021] [--seed stubs/HeadOffice/seed.json]
Point the program at it with the appSettings TestURL=http://127.0.0.1:18081/ (see Program.Main), and
TakeOutURI at the same address: it stands in for the take-out platforms' service too (seed takeout_platform).
"""
import argparse
import email.parser
import json
import os
import random
import threading
import time
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit

LOCK = threading.Lock()
DATA = {}          # seed.json, then changed by the requests
KEPT = {}          # path -> list of parameter sets posted to a path without its own handler
ORDERS = []        # uploaded UploadSaleBillDto objects
SMS = {}           # mobile -> last code sent


def ok(**fields):
    """Success envelope: the fields that the client's isSuccess and error readers look at."""
    reply = dict(DATA["reply"]["ok"])
    reply.update(fields)
    return reply


def fail(message, **fields):
    reply = dict(DATA["reply"]["fail"])
    for key in DATA["reply"]["message_keys"]:
        reply[key] = message
    reply.update(fields)
    return reply


def now():
    return time.strftime("%Y-%m-%d %H:%M:%S")


def page_of(rows, p):
    size = int(p.get("pagesize") or p.get("pageSize") or p.get("rows") or 20)
    page = int(p.get("currentpage") or p.get("page") or p.get("pageIndex") or 1)
    pages = max(1, (len(rows) + size - 1) // size)
    return rows[(page - 1) * size: page * size], pages, len(rows)


def find_store(account):
    for s in DATA["tables"]["sys_store"]:
        if account in (s.get("account"), s.get("code")):
            return s
    return None


def find_user(code=None, mobile=None, userid=None, spid=None):
    for u in DATA["tables"]["sys_user"]:
        if spid is not None and u.get("spid") != spid:
            continue
        if (code and u.get("code") == code) or (mobile and u.get("mobile") == mobile) \
                or (userid and u.get("userid") == userid):
            return u
    return None


# ---- login (LoginBusiness) -------------------------------------------------------------------

def lan_machine(store, p):
    """The register of a store of the LAN version that logs in: the machine its hardware id (HANDWAREID) holds, else
    the store's first machine that no hardware holds yet, which the hardware then holds (seed lan_store)."""
    machines = sorted((m for m in DATA["tables"]["sys_machine"] if m.get("sid") == store["sid"]), key=lambda m: m["code"])
    hardware = p.get("HANDWAREID") or ""
    machine = next((m for m in machines if m.get("serialno") == hardware), None) \
        or next((m for m in machines if not m.get("serialno")), None)
    if machine is not None:
        machine["serialno"] = hardware
    return machine


def login_reply(user, store, p):
    """The reply as the built LoginViewModel.LoginAfter reads it: the user, the store and the machine's
    parameters under data, and the queue broker's address, this machine's (the setting RABBITMQ_HOST
    names another). A store of the LAN version (miniverflag 2) gets the parameters of the register that
    logs in and its host machine's address (localhost)."""
    machine, host = DATA["machine"], None
    if store.get("miniverflag") == 2:
        m = lan_machine(store, p)
        if m is None:
            return fail(DATA["lan_store"]["no_machine"])
        machine = {"MACH_NO": m["code"], "M_MACH_GET_MALL_ORDER": m["getmallorder"],
                   "M_MACH_VIP_Money": m.get("vipmoney"), "M_MACH_VIP_Charge": m.get("vipcharge")}
        host = next(h["localhost"] for h in DATA["tables"]["sys_machine"] if h.get("sid") == store["sid"] and h.get("masterflag") == 1)
    stoken = uuid.uuid4().hex
    DATA.setdefault("sessions", {})[stoken] = user["userid"]
    params = [dict(p, sid=store["sid"], spid=store["spid"]) for p in DATA["login_parameters"]]
    # the store's take-out platform account (seed takeout_platform), which TakeOutBusiness signs in with
    for a in DATA["takeout_platform"]["accounts"]:
        if a["store"] == store["sid"]:
            params += [{"code": code, "value": a[key], "type": "SYS_PARAMETER", "sid": store["sid"], "spid": store["spid"]}
                       for code, key in (("TakeOut_ID", "sid"), ("TakeOut_PWD", "pwd"))]
    data = {"stoken": stoken, "sysUserModel": user, "sysStoreModel": store, "companyModel": store,
            "systemParam": machine, "modifyParams": params, "modifyParamComment": ""}
    if host is not None:
        data["localhost"] = host
    return ok(sid=store["sid"], spid=store["spid"], millis=now(), data=data,
              rabbitmqip={"localhost": os.environ.get("RABBITMQ_HOST", "127.0.0.1")})


def user_login(p):
    store = find_store(p.get("account", ""))
    user = store and find_user(code=p.get("appid"), spid=store["spid"])
    if not user or user.get("pwd") != p.get("appkey"):
        return fail(DATA["texts"]["wrong_password"])
    if str(user.get("stopflag", 0)) not in ("0", "", "None"):
        return fail(DATA["texts"]["user_stopped"])
    return login_reply(user, store, p)


def user_mobilelogin(p):
    user = find_user(mobile=p.get("mobile"), userid=p.get("userid") or None)
    if not user or user.get("pwd") != p.get("pwd"):
        return fail(DATA["texts"]["wrong_password"])
    store = next(s for s in DATA["tables"]["sys_store"] if s["spid"] == user["spid"])
    return login_reply(user, store, p)


def user_merchantlist(p):
    if p.get("mobile"):
        users = [u for u in DATA["tables"]["sys_user"] if u.get("mobile") == p["mobile"]]
    else:
        store = find_store(p.get("account", ""))
        users = [u for u in DATA["tables"]["sys_user"]
                 if store and u["spid"] == store["spid"] and u.get("code") == p.get("code")]
    # no merchant for a wrong password: the login that follows refuses it with its message
    users = [u for u in users if u.get("pwd") == p.get("pwd")]
    merchants = []
    for u in users:
        s = next(s for s in DATA["tables"]["sys_store"] if s["spid"] == u["spid"])
        merchants.append({"spid": s["spid"], "sid": s["sid"], "code": s["code"], "name": s["name"],
                          "dacity": s.get("dacity"), "linkman": s.get("linkman"), "userid": u["userid"],
                          "account": s["account"], "displayname": s["name"]})
    return ok(Data=merchants)


def user_getmsgcode(p):
    code = "%06d" % random.randint(0, 999999)
    SMS[p.get("mobile", "")] = code
    print("sms code for %s: %s" % (p.get("mobile"), code), flush=True)
    return ok(Data="")


def user_authmsgcode(p):
    if not p.get("code") or SMS.get(p.get("mobile", "")) != p.get("code"):
        return fail(DATA["texts"]["wrong_sms_code"])
    user = find_user(mobile=p.get("mobile"))
    if user is None:
        return fail(DATA["texts"]["no_user"])
    user["pwd"] = p.get("newpwd")
    del SMS[p["mobile"]]
    return ok(Data="")


def user_updateuserpwd(p):
    user = find_user(userid=p.get("userid"))
    if user is None or user.get("pwd") != p.get("pwd"):
        return fail(DATA["texts"]["wrong_password"])
    if p.get("newpwd") != p.get("newpwd2"):
        return fail(DATA["texts"]["pwd_mismatch"])
    user["pwd"] = p["newpwd"]
    return ok()


# ---- data download (UpdateDataBusiness) ------------------------------------------------------

def table_down(p):
    rows = printer_rows(p) if p.get("tablename") == "t_printer_kitchen_set" else DATA["tables"].get(p.get("tablename", ""), [])
    # the LAN store's chain (seed lan_store) downloads its own rows and those that name no chain; the others the rest
    lan = DATA["lan_store"]["tables"]["sys_store"][0]["spid"]
    mine = str(p.get("SPID")) == str(lan)
    rows = [r for r in rows if (r.get("spid", lan if mine else None) == lan) == mine]
    page = int(p.get("page") or 1)
    return ok(pageItem=rows[(page - 1) * 5000: page * 5000], total=len(rows))


# ---- order upload and read-back (UpSaleOrderBusiness, ApiOrderBusiness) ----------------------

def keep_datas(p, kept, flow_id=lambda item: item.get("id") if isinstance(item, dict) else item):
    """Keeps each posted item and answers one result per item; sflowid names the item."""
    items = json.loads(p.get("datas") or "[]")
    answers = []
    for item in items:
        kept.append(item)
        answers.append(ok(sflowid=flow_id(item)))
    return ok(obj=answers)


def upload_sale(p):
    # an order is named by its sale id, which the client marks as uploaded; a return bill (returnbillno)
    # marks the bill it returns with its own billflag (1 part, 2 all returned)
    sent = len(json.loads(p.get("datas") or "[]"))
    reply = keep_datas(p, ORDERS, lambda o: (o.get("t_sale_master") or [{}])[0].get("saleid"))
    for back in order_masters():
        for m in order_masters():
            if back.get("returnbillno") and m.get("billno") == back["returnbillno"] and back.get("billflag"):
                m["billflag"] = max(int(m.get("billflag") or 0), int(back["billflag"]))
    # each line of a return bill just sent adds its quantity to the returned count (subqty) of the line it returns
    # (retonlyid), as the order list does to its own copy
    for o in ORDERS[len(ORDERS) - sent:]:
        billno = (o.get("t_sale_master") or [{}])[0].get("returnbillno")
        lines = [d for b in ORDERS if billno and (b.get("t_sale_master") or [{}])[0].get("billno") == billno for d in b.get("t_sale_detail") or []]
        for r in o.get("t_sale_detail") or [] if lines else []:
            for d in lines:
                if r.get("retonlyid") and d.get("onlyid") == r["retonlyid"]:
                    d["subqty"] = float(d.get("subqty") or 0) + abs(float(r.get("qty") or 0))
    return reply


def order_masters():
    return [m for o in ORDERS for m in (o.get("t_sale_master") or [])]


def order_list(p):
    """getOrderPageList: the uploaded bills made (datetype CreateTime) or dated (BillDate) within the days sent;
    the search text (pccond) as the local list takes it: in the bill or card number, or the table or pickup code."""
    day = "createtime" if p.get("datetype") in (None, "", "CreateTime") else "billdate"
    rows = [m for m in order_masters() if p.get("startdate", "") <= str(m.get(day) or "")[:10] <= (p.get("enddate") or "9999")]
    if p.get("billno"):
        rows = [m for m in rows if p["billno"] in str(m.get("billno", ""))]
    text = p.get("pccond")
    if text:
        rows = [m for m in rows if text in str(m.get("billno") or "") + "\n" + str(m.get("vipno") or "")
                or text in (m.get("tableno"), m.get("takecode"))]
    part, pages, total = page_of(rows, p)
    return ok(RetData={"list": part, "pages": pages, "total": total})


def order_detail(p):
    for o in ORDERS:
        for m in o.get("t_sale_master") or []:
            if str(m.get("saleid")) == p.get("saleid"):
                info = {"tableid": m.get("tableid"), "remark": m.get("memo"), "personnum": m.get("personnum") or 0}
                return ok(RetData={"prolist": o.get("t_sale_detail") or [], "paylist": o.get("t_sale_payway") or [],
                                   "cooklist": o.get("t_sale_cook") or [], "orderinfo": info})
    return fail(DATA["texts"]["no_order"])


# ---- members (ApiMemberBusiness) -------------------------------------------------------------

def member_match(v, p):
    cond = p.get("cond") or ""
    if cond and cond not in [str(v.get(k) or "") for k in ("vipid", "vipno", "mobile", "vipname", "rfcardid", "jscardid")]:
        return False
    if p.get("typeid") and str(v.get("typeid")) != p["typeid"]:
        return False
    if p.get("cardstatus") and str(v.get("cardstatus")) != p["cardstatus"]:
        return False
    return True


def member_view(v):
    """A member as the office answers it, with its type's pay rates (how card pay splits capital and gift)."""
    t = next((t for t in DATA["tables"]["t_vip_type"] if t.get("typeid") == v.get("typeid") and t.get("sid") == v.get("sid")), {})
    return dict(v, **{k: t[k] for k in ("salerateflag", "capitalrate", "giverate", "usegivemoneyflag") if k in t})


def member_list(p):
    return ok(data={"vipList": [member_view(v) for v in DATA["members"] if member_match(v, p)]})


def member_info(p):
    return ok(data={"vipList": [member_view(v) for v in DATA["members"] if v.get("vipid") == p.get("vipid")]})


def member_change_money(p):
    """Recharge (changetype 01) and balance adjustments: the member's balance moves by the amount (and
    the gift), and the member is answered back as ApiMemberBusiness.ChangeMoney reads it."""
    v = next((m for m in DATA["members"] if m.get("vipid") == p.get("vipid")), None)
    if v is None:
        return fail(DATA["texts"]["no_member"])
    amt = float(p.get("payamt") or 0)
    give = float(p.get("givemoney") or 0)
    if p.get("changetype") in ("04", "minus"):
        amt = -abs(amt)
    if p.get("changetype") == "minus":
        give = -abs(give)
    v["nowmoney"] = float(v.get("nowmoney") or 0) + amt + give
    v["capitalmoney"] = float(v.get("capitalmoney") or 0) + amt
    v["givemoney"] = float(v.get("givemoney") or 0) + give
    return ok(data=dict(v))


def member_change_pwd(p):
    """ApiMemberBusiness.ChangePwd: changetype 01 stores the new password when the old one sent matches the
    member's; 02 (MemberClearPwd) clears it. The member is answered back as ChangePwd reads it."""
    v = next((m for m in DATA["members"] if m.get("vipid") == p.get("vipid")), None)
    if v is None:
        return fail(DATA["texts"]["no_member"])
    if p.get("changetype") == "02":
        v["password"] = ""
        return ok(data=dict(v))
    if (p.get("orgpassword") or "") != (v.get("password") or ""):
        return fail(DATA["texts"]["member_pwd_wrong"])
    v["password"] = p.get("password") or ""
    return ok(data=dict(v))


# ---- reports (ApiReportBusiness) -------------------------------------------------------------

def sale_detail_rows(p):
    """Product sale detail report: one row per line of the uploaded orders, within the dates asked."""
    rows = []
    for o in ORDERS:
        for m in o.get("t_sale_master") or []:
            day = str(m.get("billdate") or "")[:10]
            if p.get("startdate") and day < p["startdate"] or p.get("enddate") and day > p["enddate"]:
                continue
            for d in o.get("t_sale_detail") or []:
                if p.get("productname") and p["productname"] not in str(d.get("productname") or ""):
                    continue
                if p.get("typeid") and p["typeid"] != d.get("typeid"):
                    continue
                sellamt = float(d.get("qty") or 0) * float(d.get("sellprice") or 0)
                row = {k: d.get(k) for k in ("spid", "sid", "productid", "productcode", "productno", "productname",
                                             "typeid", "typename", "unit", "spec", "specname", "qty", "sellprice",
                                             "discount", "rramt", "salesid", "salesname", "remark")}
                row.update(billdate=m.get("billdate"), cashid=m.get("cashid"), cashname=m.get("cashname"),
                           tablename=m.get("tablename"), sellamt=sellamt,
                           dscamt=sellamt - float(d.get("rramt") or 0))
                rows.append({k: v for k, v in row.items() if v is not None})
    return rows


def sale_stats_rows(p):
    """Product sale statistics: the detail rows summed per product and spec."""
    stats = {}
    for d in sale_detail_rows(p):
        row = stats.setdefault((d.get("productid"), d.get("specname")), dict(
            {k: d.get(k) for k in ("spid", "sid", "productcode", "productname", "typename", "unit", "spec", "specname", "sellprice")},
            qty=0.0, rramt=0.0, reamt=0.0, discountamt=0.0))
        row["qty"] += float(d.get("qty") or 0)
        row["rramt"] += float(d.get("rramt") or 0)
        row["reamt"] += float(d.get("rramt") or 0)
        row["discountamt"] += float(d.get("dscamt") or 0)
    return [{k: v for k, v in r.items() if v is not None} for r in stats.values()]


def report(name):
    def handler(p):
        rows = list(DATA["reports"].get(name, []))
        if name == "queryPageProductSaleItemDetailMgrNew":
            rows += sale_detail_rows(p)
        if name == "queryPageProductSaleStatsMgrNew":
            rows += sale_stats_rows(p)
        if name == "queryPageHandOverRecord":
            rows += handover_rows(p)
        part, pages, total = page_of(rows, p)
        return ok(body={"menus": part, "pages": pages, "total": total})
    return handler


# ---- goods lending (LeaveBusiness) ----------------------------------------------------------

LEAVES = []        # saved lendings (LeaveInfoDto) with their flow rows


def product_name(productid):
    return next((r.get("name") for r in DATA["tables"]["t_bi_product"] if r.get("productid") == productid), productid)


def whole(n):
    n = float(n or 0)
    return int(n) if n.is_integer() else n


def leave_billno(p):
    return ok(data="LY%s%04d" % (time.strftime("%Y%m%d"), len(LEAVES) + 1))


def leave_save(p):
    leave = json.loads(p.get("leave") or "{}")
    if not leave.get("billno"):
        return fail(DATA["texts"]["no_order"])
    kept = next((l for l in LEAVES if l["billno"] == leave["billno"]), None)
    if kept is None:
        kept = dict(leave, createtime=now(), flow=[])
        LEAVES.append(kept)
    kept["opertype"] = int(p.get("opertype") or 0)
    # a collection (opertype 2) takes the quantity sent away from the goods lent
    taking = kept["opertype"] == 2
    for pro in leave.get("prolist") or []:
        qty = pro.get("qty") or 0
        kept["flow"].append({"billno": kept["billno"], "createtime": now(), "salename": leave.get("salename"),
                             "mobile": kept.get("mobile"), "name": kept.get("name"), "memo": leave.get("remark"),
                             "productid": pro.get("productid"), "productname": product_name(pro.get("productid")),
                             "qty": 0 if taking else qty, "decqty": qty if taking else pro.get("decqty") or 0,
                             "opertype": kept["opertype"]})
    lines = []
    for pro in leave.get("prolist") or []:
        flow = [f for f in kept["flow"] if f["productid"] == pro.get("productid")]
        lines.append(dict(pro, orderqty=whole(sum(float(f["qty"]) for f in flow)), decqty=whole(sum(float(f["decqty"]) for f in flow))))
    return ok(data=lines)


def leave_match(l, p):
    if p.get("billno") and p["billno"] != l["billno"]:
        return False
    if p.get("opertype") and str(l.get("opertype")) != p["opertype"]:
        return False
    if p.get("cond") and p["cond"] not in [str(l.get(k) or "") for k in ("billno", "name", "mobile", "salename")]:
        return False
    day = l["createtime"][:10]
    return not (p.get("starttime") and day < p["starttime"][:10] or p.get("endtime") and day > p["endtime"][:10])


def leave_list(p):
    rows = [{k: v for k, v in l.items() if k != "flow"} for l in LEAVES if leave_match(l, p)]
    part, pages, total = page_of(rows, p)
    return ok(data={"list": part, "pages": pages, "total": total})


def leave_detail(p):
    for l in LEAVES:
        if l["billno"] == p.get("billno"):
            # one line per product: the quantity lent and the quantity taken away so far
            lines = {}
            for f in l["flow"]:
                line = lines.setdefault(f["productid"], {"productid": f["productid"], "productname": f["productname"], "decqty": 0, "qty": 0})
                line["decqty"] = whole(line["decqty"] + float(f["decqty"]))
                line["qty"] = whole(line["qty"] + float(f["qty"]))
            items = list(lines.values())
            info = {k: l.get(k) for k in ("billno", "createtime", "salename", "saleid", "name", "mobile", "memo", "validate")}
            info["detailList"] = {"count": len(items), "list": items}
            return ok(data={k: v for k, v in info.items() if v is not None})
    return fail(DATA["texts"]["no_order"])


def leave_flow(p):
    rows = [f for l in LEAVES for f in l["flow"]
            if (not p.get("billno") or f["billno"] == p["billno"])
            and (not p.get("cond") or p["cond"] in (str(f.get("name")) + str(f.get("productname")) + f["billno"]))]
    if p.get("ispage") == "1":
        rows, pages, total = page_of(rows, p)
    else:
        pages, total = 1, len(rows)
    return ok(data={"list": rows, "pages": pages, "total": total})


# ---- payments reached through the head office: never pass ------------------------------------

def not_paid(p):
    return fail(DATA["texts"]["not_paid"])


ROUTES = {
    "api/user/login": user_login,
    "api/user/mobilelogin": user_mobilelogin,
    "api/user/merchantlist": user_merchantlist,
    "api/user/getmsgcode": user_getmsgcode,
    "api/user/authmsgcode": user_authmsgcode,
    "api/user/updateuserpwd": user_updateuserpwd,
    "seldadexfood/c_table/gettabledowncount": table_down,
    "seldadexfood/online": lambda p: ok(data=""),
    "seldadexfood/gettimestamp": lambda p: ok(timestamp=now()),
    "api/appordermanage/getorderpagelist": order_list,
    "api/appordermanage/getorderdetail": order_detail,
    "api/apimember/getlist": member_list,
    "api/apimember/getmemberinfo": member_info,
    "api/apimember/memberchangemoney": member_change_money,
    "api/apimember/memberchangepwd": member_change_pwd,
    "api/leave/getleavebillno": leave_billno,
    "api/leave/saveleave": leave_save,
    "api/leave/getleavelist": leave_list,
    "api/leave/getleavedetailinfo": leave_detail,
    "api/leave/getleaveflowlist": leave_flow,
    "api/send/query": not_paid,
    "api/send/verify": not_paid,
    "api/send/unverify": not_paid,
    "api/dypecheck/query": not_paid,
    "api/dypecheck/verify": not_paid,
    "api/dypecheck/unverify": not_paid,
}
LAST_SEGMENT = {"uploadsaleinfo_ns": upload_sale}

# ---- orders, take-out and voice call (order log, ApiSaleTakeBusiness) ------------------------
ORDER_LOGS = []    # uploaded t_order_logDto rows
TAKES = []         # uploaded pickup numbers (t_sale_takeDto)


def order_log_upload(p):
    return keep_datas(p, ORDER_LOGS, lambda item: item.get("saleid"))


def order_log_list(p):
    return ok(RetData=[r for r in ORDER_LOGS if r.get("saleid") == p.get("saleid")])


def take_upload(p):
    for part in json.loads(p.get("data") or "[]"):
        TAKES.extend(part.get("jsonData") or [])
    return ok()


def take_list(p):
    rows = [t for t in TAKES if not p.get("takestatus") or str(t.get("status")) == p["takestatus"]]
    rows = [t for t in rows if not p.get("cond") or p["cond"] in str(t.get("flowno") or "")]
    part, pages, total = page_of(rows, {"pagesize": p.get("rowcount"), "currentpage": p.get("pageindex")})
    count = {"n_all": len(TAKES), "n_upload": sum(1 for t in TAKES if t.get("status") == 2),
             "n_finish": sum(1 for t in TAKES if t.get("status") == 3)}
    return ok(data={"saletakelist": part, "rowcount": len(part), "totalrow": total, "takecount": json.dumps(count)})


def take_status(p):
    take = next((t for t in TAKES if str(t.get("id")) == p.get("pkId")), None)
    if take is None:
        return fail(DATA["texts"]["no_order"], errMsg=DATA["texts"]["no_order"])
    take["status"] = int(p.get("status") or 0)
    return ok()


LAST_SEGMENT.update({"orderlog": order_log_upload})
ROUTES.update({
    "api/appordermanage/queryorderoperationloglist": order_log_list,
    "mobile/takeorder/batchupload": take_upload,
    "app/findprintingtakelist.do": take_list,
    "app/updatetakestatus.do": take_status,
})


# ---- table deposits and reservations (ApiDepositBusiness, ApiResevreBusiness) -----------------

DEPOSITS = []      # deposit slips (t_deposit_flowDto) as added, with the office's number and status 1 (standing)
RESERVES = []      # reservations (ResevreModelDto); status 0 booked, 2 cancelled


def deposit_add(p):
    slip = json.loads(p.get("json") or "{}")
    if not slip.get("billno") or not slip.get("tableid"):
        return fail(DATA["texts"]["no_order"])
    slip.update(status=1, onlyid="YJ%s%04d" % (time.strftime("%Y%m%d"), len(DEPOSITS) + 1), createtime=now())
    DEPOSITS.append(slip)
    return ok(data={"billno": slip["onlyid"]})


def deposit_by_sale(p):
    key = "saleid" if p.get("sptype") == "tablemaster" else "billno"
    rows = [d for d in DEPOSITS if d.get(key) == p.get("keyid")]
    return ok(data={"data": rows, "page_count": 1, "total_items": len(rows)})


def reserve_save(p):
    fields = {k: v for k, v in p.items() if k not in DATA["client_fields"] and k not in ("tablelist", "productlist", "isPadSaveReserve", "auth_code")}
    tables = [{"tableid": t["tableid"], "name": t.get("tablename"), "code": t.get("tablename"), "tmp": {}}
              for t in json.loads(p.get("tablelist") or "[]")]
    products = json.loads(p.get("productlist") or "[]")
    if p.get("billid"):
        kept = next((r for r in RESERVES if r["billid"] == p["billid"]), None)
        if kept is None or kept["status"] == 2:
            return fail(DATA["texts"]["no_order"])
    else:
        # the booking's id is its number: the client keeps the billid answered as the booking's billno (the down
        # payment's shift row, which the seating deletes by billno, and the slip)
        no = "YD%s%04d" % (time.strftime("%Y%m%d"), len(RESERVES) + 1)
        kept = {"billid": no, "billno": no, "status": 0}
        RESERVES.append(kept)
    kept.update(fields, billid=kept["billid"], reservetable=tables, reserveproduct=products, tableqty=len(tables),
                tablenames=",".join(t["name"] or "" for t in tables))
    return ok(Data={"billid": kept["billid"]})


def reserve_match(r, p):
    if p.get("status") and str(r["status"]) != p["status"]:
        return False
    if p.get("cond") and p["cond"] not in (r.get("name") or "") + (r.get("mobile") or "") + r["billno"]:
        return False
    day = (r.get("arrivaltime") or "")[:10]
    return not (p.get("startdate") and day < p["startdate"][:10] or p.get("enddate") and day > p["enddate"][:10])


def reserve_list(p):
    rows = [r for r in RESERVES if reserve_match(r, p)]
    part, pages, total = page_of(rows, p)
    # the table screen reads count as its number of pages
    return ok(Data={"Table": part, "count": pages})


def reserve_info(p):
    kept = next((r for r in RESERVES if r["billid"] == p.get("billid")), None)
    return ok(Data=kept) if kept else fail(DATA["texts"]["no_order"])


def reserve_cancel(p):
    kept = next((r for r in RESERVES if r["billid"] == p.get("billid")), None)
    if kept is None or kept["status"] == 2:
        return reserve_fail(kept)
    kept["status"] = 2
    return ok()


ROUTES.update({
    "api/deposit/add": deposit_add,
    "api/deposit/getdepositlistbysaleid": deposit_by_sale,
    "pad_api/reservesave": reserve_save,
    "pad_api/getreservelist": reserve_list,
    "pad_api/getreserveinfo": reserve_info,
    "pad_api/cancelreserve": reserve_cancel,
})

# the table bills the store's machines open (ApiSaleMasterTmpBusiness.TableOpen) and their union
# groups (TableUnion): the union's reply carries the group's bills as the client stores them

TABLE_BILLS = {}   # tableid -> the open bill (t_sale_master_tmpDto fields)
UNIONS = {}        # main tableid -> the tableids merged into it


def table_open(p):
    bill = {k: p.get(k) for k in ("saleid", "tableid", "tablecode", "tablename", "vipid", "vipno", "vipname", "vipmobile",
                                  "serverid", "servername", "remark", "machno")}
    bill.update(spid=int(p.get("SPID") or 0), sid=int(p.get("sid") or 0), billtype=int(p.get("billtype") or 0),
                personnum=int(p.get("personnum") or 0), tablestatus=1, billdate=now(), createtime=now(),
                unitableid="", unitableno="", unitablename="")
    TABLE_BILLS[bill["tableid"]] = bill
    # a new bill stands in no union group of the table's earlier bill
    UNIONS.pop(bill["tableid"], None)
    for group in UNIONS.values():
        if bill["tableid"] in group:
            group.remove(bill["tableid"])
    return ok()


def table_union(p):
    main = p.get("tableid")
    joined = [t for t in (p.get("unitableid") or "").split(";") if t]
    released = [t for t in (p.get("canceltableid") or "").split(";") if t]
    if main not in TABLE_BILLS or any(t not in TABLE_BILLS for t in joined):
        return table_refused()
    group = [t for t in UNIONS.get(main, []) if t not in released]
    group += [t for t in joined if t not in group and t != main]
    UNIONS[main] = group
    for t in released:
        if t in TABLE_BILLS:
            TABLE_BILLS[t].update(unitableid="", unitableno="", unitablename="")
    members = [main] + group
    union = {"unitableid": main if group else "", "unitableno": TABLE_BILLS[main]["tablecode"] if group else "",
             "unitablename": ",".join(TABLE_BILLS[t]["tablename"] or "" for t in members) if group else ""}
    for t in members:
        TABLE_BILLS[t].update(union)
    return ok(list=[TABLE_BILLS[t] for t in members])


def table_upload(p):
    """UploadSaleMasterTmp (uploadcleartable): the open bill takes what the store's machine sends after saving
    its dishes (status, amounts, ...), so that a union answers it as it stands; the union fields stay the office's."""
    bill = json.loads(p.get("mastertmp") or "null") or {}
    kept = TABLE_BILLS.get(bill.get("tableid"))
    if kept is None or kept["saleid"] != bill.get("saleid"):
        return fail(DATA["texts"]["no_order"], errormessage=DATA["texts"]["no_order"])
    kept.update({k: v for k, v in bill.items() if k not in ("spid", "sid", "unitableid", "unitableno", "unitablename")})
    return ok()


def table_status(p):
    """updateMasterTmpStatus: the bills of the tables sent (musttableid, ';'-joined for a union's pay) take the status sent."""
    bills = [TABLE_BILLS[t] for t in (p.get("musttableid") or "").split(";") if t in TABLE_BILLS]
    if not bills:
        return fail(DATA["texts"]["no_order"], errormessage=DATA["texts"]["no_order"])
    for bill in bills:
        bill["tablestatus"] = int(p.get("tablestatus") or 0)
    return ok()


def table_refused():
    # a table without an open bill here (cleared, cancelled or moved away): refused under errormessage, the key the client reads
    text = DATA["texts"]["table_not_open"]
    return fail(text, errormessage=text)


def bills_sent(p):
    """The open bills a request names: by its sale ids (';'-joined for a union's clear), else by its table ids."""
    saleids = [s for s in (p.get("saleid") or "").split(";") if s]
    if saleids:
        return [b for b in TABLE_BILLS.values() if b["saleid"] in saleids]
    return [TABLE_BILLS[t] for t in (p.get("tableid") or "").split(";") if t in TABLE_BILLS]


def table_lock(p):
    """tablemaster/status: TableLock sends status 1, TableUnLock the free status's name; the table's bill takes the lock."""
    bills = bills_sent(p)
    if not bills:
        return table_refused()
    for bill in bills:
        bill["lockflag"] = 1 if p.get("status") == "1" else 0
    return ok()


def table_lock_query(p):
    """tablemaster/status/query (GetLockStatus): the lock the table's bill takes from tablemaster/status, under list."""
    bills = bills_sent(p)
    return ok(list=bills[0].get("lockflag", 0)) if bills else table_refused()


def table_close(p):
    """tablemaster/clear (after the pay) and /cancel: the bills sent leave their tables and their union groups, so a
    later union finds the tables free."""
    bills = bills_sent(p)
    if not bills:
        return table_refused()
    for bill in bills:
        tableid = bill["tableid"]
        del TABLE_BILLS[tableid]
        for t in UNIONS.pop(tableid, []):
            if t in TABLE_BILLS:
                TABLE_BILLS[t].update(unitableid="", unitableno="", unitablename="")
        for group in UNIONS.values():
            if tableid in group:
                group.remove(tableid)
    return ok()


def table_change(p):
    """saleInfoChange: the bill of the sale sent takes the remark, guests and waiter sent; with a table (a move) it
    stands on that table from now on, and its union group follows it."""
    bill = next((b for b in TABLE_BILLS.values() if b["saleid"] == p.get("saleid")), None)
    if bill is None:
        return table_refused()
    bill.update({k: p[k] for k in ("remark", "serverid", "servername") if k in p}, personnum=int(p.get("personnum") or 0))
    old, new = bill["tableid"], p.get("tableid")
    if new and new != old:
        del TABLE_BILLS[old]
        bill.update(tableid=new, tablecode=p.get("tablecode"), tablename=p.get("tablename"))
        TABLE_BILLS[new] = bill
        UNIONS.pop(new, None)   # the table moved to was free: no group of its own
        if old in UNIONS:
            UNIONS[new] = UNIONS.pop(old)
        for group in UNIONS.values():
            group[:] = [new if t == old else t for t in group]
        for b in TABLE_BILLS.values():
            if b.get("unitableid") == old:
                b["unitableid"] = new
    return ok()


ROUTES.update({
    "api/tablemaster/open": table_open,
    "api/tablemaster/union": table_union,
    "api/tablemaster/status": table_lock,
    "api/tablemaster/status/query": table_lock_query,
    "api/tablemaster/clear": table_close,
    "api/tablemaster/cancel": table_close,
    "api/saletmp/master/saleinfochange": table_change,
    "api/saletmp/master/uploadcleartable": table_upload,
    "api/saletmp/master/updatestatus": table_status,
})


# ---- member card jobs and member pay (ApiMemberBusiness: issue, edit, points, renew, card status, pay)

def member_of(p):
    return next((m for m in DATA["members"] if m.get("vipid") == p.get("vipid")), None)


def member_add(p):
    """MemberAdd: the member sent as JSON is kept (a new vipid when it brings none) under the store
    that sends it; a card number already held by another member is refused."""
    v = json.loads(p.get("member") or "{}")
    if v.get("vipno") and any(m.get("vipno") == v["vipno"] for m in DATA["members"]):
        return fail(DATA["texts"]["member_exists"])
    v["vipid"] = v.get("vipid") or "V" + uuid.uuid4().hex[:10]
    v.update(spid=v.get("spid") or int(p.get("SPID") or 0), sid=v.get("sid") or store_of(p))
    v["nowmoney"] = float(v.get("nowmoney") or 0)
    DATA["members"].append(v)
    return ok(data=dict(v))


def member_update(p):
    v = json.loads(p.get("model") or "{}")
    old = member_of(v)
    if old is None:
        return fail(DATA["texts"]["no_member"])
    old.update({k: val for k, val in v.items() if k not in ("nowmoney", "capitalmoney", "givemoney", "nowpoint", "password")})
    return ok(data=dict(old))


def member_change_point(p):
    """MemberChangePoint: "add"/"minus" move the points; they may not go below zero."""
    v = member_of(p)
    if v is None:
        return fail(DATA["texts"]["no_member"])
    point = abs(float(p.get("point") or 0))
    new = float(v.get("nowpoint") or 0) + (-point if p.get("changetype") == "minus" else point)
    if new < 0:
        return fail(DATA["texts"]["points_short"])
    v["nowpoint"] = new
    return ok(data=dict(v))


def member_point_to_money(p):
    """MemberPointToMoney: the points go into the gift balance at the member type's rate
    (rechargeamt per rechargepoint, seed t_vip_type)."""
    v = member_of(p)
    if v is None:
        return fail(DATA["texts"]["no_member"])
    point = float(p.get("point") or 0)
    if point <= 0 or point > float(v.get("nowpoint") or 0):
        return fail(DATA["texts"]["points_short"])
    t = next(t for t in DATA["tables"]["t_vip_type"] if t["typeid"] == v.get("typeid"))
    money = round(t["rechargeamt"] / t["rechargepoint"] * point, 2)
    v["nowpoint"] = float(v["nowpoint"]) - point
    v["givemoney"] = float(v.get("givemoney") or 0) + money
    v["nowmoney"] = float(v.get("nowmoney") or 0) + money
    return ok(data=dict(v))


def member_renew_date(p):
    v = member_of(p)
    if v is None:
        return fail(DATA["texts"]["no_member"])
    v["validdate"] = p.get("date")
    return ok(data="")


def member_card_status(p):
    v = member_of(p)
    if v is None:
        return fail(DATA["texts"]["no_member"])
    v["cardstatus"] = int(p.get("cardstatus") or 0)
    return ok(data=dict(v))


def member_pay(p):
    """MemberPay: the amount comes off the member's balance (a negative amount gives it back), its capital
    part (salecapitalmoney sent; none: all capital) off the capital, the rest off the gift; a balance too
    small is refused. The parts come back as salecapitalmoney/salegivemoney, as the pay screen reads them."""
    v = member_of(p)
    if v is None:
        return fail(DATA["texts"]["no_member"])
    amt = float(p.get("amt") or 0)
    if amt > float(v.get("nowmoney") or 0):
        return fail(DATA["texts"]["money_short"])
    capital = float(p["salecapitalmoney"]) if p.get("salecapitalmoney") else amt
    v["nowmoney"] = float(v.get("nowmoney") or 0) - amt
    v["capitalmoney"] = float(v.get("capitalmoney") or 0) - capital
    v["givemoney"] = float(v.get("givemoney") or 0) - (amt - capital)
    return ok(data=dict(v, salecapitalmoney=capital, salegivemoney=amt - capital))


ROUTES.update({
    "api/apimember/memberadd": member_add,
    "api/apimember/memberupdate": member_update,
    "api/apimember/memberchangepoint": member_change_point,
    "api/apimember/memberpointtomoney": member_point_to_money,
    "api/apimember/memberrenewdate": member_renew_date,
    "api/apimember/updatecardstatus": member_card_status,
    "api/apimember/memberpay": member_pay,
})


# ---- coupons (ApiCouponBusiness: the office's coupons, sent to a member, verified on a bill; and
# ApiMemberBusiness.GetMemberFavPayList, the member's usable coupons as the pay screen lists them)

COUPONS = []       # coupons sent to members, one per unit; billno is the bill that used it ("" while usable)


def coupon_usable(c, vipid):
    return c["vipid"] == vipid and not c["billno"] and c["validstart"][:10] <= time.strftime("%Y-%m-%d") <= c["validend"][:10]


def fav_list(p):
    """GetFavList: the office's coupons that are not stopped, paged as the client reads them."""
    part, pages, total = page_of([f for f in DATA["favourables"] if not f.get("stopflag")], p)
    return ok(BusinessValue={"Value": part, "Page": pages, "Count": total})


def fav_send(p):
    """MemberSendFav: each coupon ticked is kept for the member qty times, with its own number."""
    if member_of(p) is None:
        return fail(DATA["texts"]["no_member"], Info=DATA["texts"]["no_member"])
    for sent in json.loads(p.get("favlist") or "[]"):
        f = next((f for f in DATA["favourables"] if f["favid"] == sent.get("favid") and not f.get("stopflag")), None)
        if f is None:
            return fail(DATA["texts"]["coupon_not_usable"], Info=DATA["texts"]["coupon_not_usable"])
        for _ in range(int(sent.get("qty") or 0)):
            COUPONS.append({"vipid": p["vipid"], "fno": "FQ%06d" % (len(COUPONS) + 1), "fid": f["favid"], "name": f["name"],
                            "favtype": f["favtype"], "faceamt": f["favamt"], "favbaseamt": f.get("favbaseamt") or 0,
                            "validstart": f["favvalistarttime"], "validend": f["favvaliendtime"], "billno": ""})
    return ok()


def fav_pay_list(p):
    """GetMemberFavPayList: the member's usable coupons, one row per coupon and validity, count the units left."""
    rows = {}
    for c in COUPONS:
        if coupon_usable(c, p.get("vipid")) and (not p.get("FNo") or p["FNo"] == c["fno"]):
            row = rows.setdefault((c["fid"], c["validstart"], c["validend"]), dict(
                {k: c[k] for k in ("fno", "fid", "name", "favtype", "faceamt", "favbaseamt", "validstart", "validend")}, count=0, qty=0))
            row["count"] += 1
    part, pages, total = page_of(list(rows.values()), p)
    return ok(data={"dataList": part, "totalPage": pages, "totalRecords": total})


def fav_verify(p):
    """Verify: qty of the member's usable coupons of the one chosen (its own number first) are marked used
    for the bill; fewer left than asked (used already, or not the member's) is refused."""
    fav = json.loads(p.get("paylist") or "{}")
    billno = json.loads(p.get("master") or "{}").get("billno")
    free = [c for c in COUPONS if coupon_usable(c, p.get("vipid")) and c["fid"] == fav.get("fid")]
    free.sort(key=lambda c: c["fno"] != fav.get("fno"))
    qty = max(1, int(fav.get("qty") or 0))
    if not billno or len(free) < qty:
        return fail(DATA["texts"]["coupon_not_usable"], Info=DATA["texts"]["coupon_not_usable"])
    for c in free[:qty]:
        c["billno"] = billno
    used = [dict(fav, fno=c["fno"], qty=1) for c in free[:qty]]
    return ok(BusinessValue={"Value": used, "Page": 1, "Count": len(used)})


def fav_unverify(p):
    """UnVerify: the member's coupons used for the bill are usable again."""
    used = [c for c in COUPONS if c["vipid"] == p.get("vipid") and p.get("billno") and c["billno"] == p["billno"]]
    if not used:
        return fail(DATA["texts"]["coupon_none_verified"], Info=DATA["texts"]["coupon_none_verified"])
    for c in used:
        c["billno"] = ""
    return ok()


def member_favs(p):
    """GetVipFavList (the member screen's favourables tab): the member's favourables (seed member_favourables) and the
    coupons sent to the member here (count: used once when a bill used it), one page."""
    rows = [f for f in DATA["member_favourables"] if f["vipid"] == p.get("vipid")]
    rows += [dict({k: c[k] for k in ("fno", "fid", "name", "favtype", "faceamt", "favbaseamt", "validstart", "validend")},
                  count=1 if c["billno"] else 0) for c in COUPONS if c["vipid"] == p.get("vipid")]
    part, pages, total = page_of(rows, p)
    return ok(data={"dataList": part, "totalPage": pages, "totalRecords": total})


ROUTES.update({
    "api/apimember/getvipfavlist": member_favs,
    "favourable/getfavlist": fav_list,
    "favourable/membersendfav": fav_send,
    "favourable/verify": fav_verify,
    "favourable/unverify": fav_unverify,
    "api/apimember/getmemberfavpaylist": fav_pay_list,
})


# ---- take-out accept / refuse (TakeOutBusiness) and the business summary (ApiHandOverBusiness) ----
TAKEOUTS = {}      # order id -> the take-out order as confirmed or cancelled here


def takeout_order(p):
    # the take-out service judges its replies by Result R0 (ClientSynBusiness.isSuccessOne)
    sent = json.loads(p.get("jsonData") or "{}")
    return TAKEOUTS.setdefault(str(sent.get("id")), {k: sent.get(k) for k in ("id", "orderid", "shopid", "takeout")}), sent


def takeout_confirm(p):
    order, sent = takeout_order(p)
    if order.get("orderstatus") == 10:
        return fail(DATA["texts"]["order_cancelled"])
    order["orderstatus"] = 1
    return ok(Result="R0", data=order)


def takeout_cancel(p):
    order, sent = takeout_order(p)
    if not sent.get("reason_desc"):
        return fail(DATA["texts"]["no_reason"])
    if order.get("orderstatus") == 10:
        return fail(DATA["texts"]["order_cancelled"])
    order.update(orderstatus=10, memo=sent["reason_desc"])
    return ok(Result="R0", data=order)


def handover_data(p):
    """GetHandOverData: the uploaded bills of the machines and cashiers asked, made between the two times."""
    machnos = [m for m in (p.get("machnos") or "").split("|") if m]
    cashids = [c for c in (p.get("cashids") or "").split("|") if c]
    bills = [o for o in ORDERS for m in (o.get("t_sale_master") or [])[:1]
             if p.get("logintime", "") <= str(m.get("createtime") or "").replace("T", " ")[:19] <= p.get("logouttime", "")
             and (not machnos or str(m.get("machno")) in machnos) and (not cashids or str(m.get("cashid")) in cashids)]
    amt = sum(float(o["t_sale_master"][0].get("amt") or 0) for o in bills)
    ways = {}
    for o in bills:
        for w in o.get("t_sale_payway") or []:
            # the sales' pay lines (itype 1), which the handover slip lists by pay way, with the pay way's
            # handover flag (counted in the takings); a cash line's amount is what was kept, not the change
            payway = next((x for x in DATA["tables"]["t_bi_payway"] if x.get("payid") == w.get("payid")), {})
            way = ways.setdefault(w.get("payid"), {"payway": w.get("payname"), "paywayid": w.get("payid"), "itype": 1, "billnum": 0,
                                                   "saleamt": 0.0, "handoverflag": int(payway.get("handoverflag") or 0)})
            way["billnum"] += 1
            way["saleamt"] += float(w.get("rramt") or 0) if w.get("rramt") is not None else float(w.get("payamt") or 0) - float(w.get("changeamt") or 0)
    # the slip's flow number as the store numbers it (HandOverBusiness.GetFLowNo): SK, the store's code, the
    # machine, the day and the store's handovers of the day kept here so far, plus one
    store = next((s for s in DATA["tables"]["sys_store"] if s["sid"] == int(p.get("sid") or 0)), {})
    day = time.strftime("%Y%m%d")
    done = [j for j in HANDOVERS if j.get("sid") == store.get("sid") and str(j.get("createtime") or "").replace("-", "")[:8] == day]
    flowno = "SK%s%s%s%04d" % (store.get("code", ""), p.get("machno") or "", day, len(done) + 1)
    model = {"flowno": flowno, "billnum": len(bills), "amt": amt, "saleamt": amt, "salecnt": len(bills), "logintime": p.get("logintime")}
    return ok(Data={"jkdModel": model, "jkdDetails": list(ways.values())})


HANDOVERS = []     # uploaded handovers (t_sale_jkd rows), each with its pay lines (t_sale_jkd_detail) under details


def multi_table_update(p):
    """MultiTableUpdate (UpSaleOrderBusiness.UpLoadHandOver): content holds {table, data} parts; each handover
    (t_sale_jkd) is kept, a resent one in place of its earlier copy, with its pay lines, and answered under
    obj.t_sale_jkd as one row written (affectedRows 1) named by its flowid (insertId), which the client marks uploaded."""
    parts = {part.get("table"): part.get("data") or [] for part in json.loads(p.get("content") or "[]")}
    written = []
    for j in parts.get("t_sale_jkd", []):
        HANDOVERS[:] = [h for h in HANDOVERS if h.get("flowid") != j.get("flowid")]
        HANDOVERS.append(dict(j, details=[d for d in parts.get("t_sale_jkd_detail", []) if d.get("flowid") == j.get("flowid")]))
        written.append({"affectedRows": 1, "insertId": j.get("flowid")})
    return ok(obj={"t_sale_jkd": written})


def handover_rows(p):
    """The shift-record report: the handovers kept, ended (logouttime) within the days sent, of the machine, operator
    and store (bsid) sent, with the store's name."""
    rows = []
    for j in HANDOVERS:
        day = str(j.get("logouttime") or "")[:10]
        if not p.get("startdate", "") <= day <= (p.get("enddate") or "9999") or p.get("machno") and p["machno"] != j.get("machno") \
                or p.get("operid") and p["operid"] != j.get("operid") or p.get("bsid") and p["bsid"] != str(j.get("sid")):
            continue
        store = next((s for s in DATA["tables"]["sys_store"] if s["sid"] == j.get("sid")), {})
        rows.append(dict({k: v for k, v in j.items() if k != "details"}, storename=store.get("name")))
    return rows


ROUTES.update({
    "multitableupdate": multi_table_update,
    "ytakeout/confirmorder": takeout_confirm,
    "ytakeout/cancelorder": takeout_cancel,
    "api/report/gethandoverdata": handover_data,
})


# ---- print settings (ApiPrintBusiness: printers and the kitchen-print dish settings bound to them) ----
PRINTERS = []      # printers as bound and edited, under the code this head office gives them
PRINT_SIGNS = []   # kitchen-print dish settings (t_print_infoDto) as the setting dialogs save them


def printer_keep(p, printer):
    """Keeps the printer fields the client sends; its code travels as id, and id is the model's number."""
    printer.update({k: v for k, v in p.items() if k not in DATA["client_fields"] and k != "id"})
    return printer


def printer_of(p):
    return next((x for x in PRINTERS if x["code"] == p.get("id")), None)


def printer_bind(p):
    """PrintbindPrint: a new printer gets its code and comes back as data."""
    printer = printer_keep(p, {"id": len(PRINTERS) + 1, "code": "PR%04d" % (len(PRINTERS) + 1)})
    PRINTERS.append(printer)
    return ok(data=dict(printer))


def printer_edit(p):
    """ModiprintSet: the printer named by its code takes the fields sent (its dish ids included)."""
    printer = printer_of(p)
    if printer is None:
        return fail(DATA["print"]["no_printer"], userMessage=DATA["print"]["no_printer"])
    printer_keep(p, printer)
    return ok()


def printer_list(label):
    # receipt printers (labeltype 1) and label printers (labeltype 2) are listed apart
    return lambda p: ok(data={"records": [x for x in PRINTERS if (x.get("labeltype") == "2") == label]})


def printer_detail(p):
    """PrintGetDetail: the dish settings whose dishid the printer holds in its dish ids."""
    printer = printer_of(p)
    if printer is None:
        return fail(DATA["print"]["no_printer"], userMessage=DATA["print"]["no_printer"])
    ids = [i for i in (printer.get("dishids") or "").split(",") if i]
    return ok(data={"records": [s for s in PRINT_SIGNS if s.get("dishid") in ids]})


def print_sign_save(p):
    """kitchenadd: a setting sent with the id of a kept one replaces it; a new one gets its id and dishid."""
    sign = json.loads(p.get("itpinfo") or "{}")
    old = next((s for s in PRINT_SIGNS if sign.get("id") and s["id"] == sign["id"]), None)
    if old is not None:
        old.update(sign)
        return ok()
    sign["id"] = max([s["id"] for s in PRINT_SIGNS] + [0]) + 1
    sign["dishid"] = sign.get("dishid") or str(sign["id"])
    PRINT_SIGNS.append(sign)
    return ok()


def print_sign_list(p):
    """kitchengetList: the settings saved by the dialog whose kind the screen's list code names (seed print.sign_lists),
    each under that list code, which the printer dialog reads back to tick it in its own list."""
    code = p.get("opertype")
    kinds = DATA["print"]["sign_lists"].get(code, [])
    return ok(data={"records": [dict(s, opertype=code) for s in PRINT_SIGNS if s.get("opertype") in kinds]})


ROUTES.update({
    "print/printerget": printer_list(False),
    "print/labelprinterget": printer_list(True),
    "print/printsetting": printer_bind,
    "print/printersetting": printer_edit,
    "print/printerdetail": printer_detail,
    "print_sign/kitchenarry": print_sign_save,
    "print_sign/kitchenlist": print_sign_list,
})


# ---- update check (ClientSynBusiness.CheckVersion) --------------------------------------------
RELEASES = []     # the program releases the office offers (appid, vcode, vname, updateaddress, ...); the seed has none


def app_last_version(p):
    """The releases of the appid sent that are newer than the vcode sent, under Result as CheckVersion reads them."""
    vcode = int(p.get("vcode") or 0)
    return ok(Result=[r for r in RELEASES if r.get("appid") == p.get("appid") and int(r["vcode"]) > vcode])


ROUTES["getapplastversion"] = app_last_version


def route(path, params):
    key = "/".join(s for s in path.split("/") if s).lower()
    handler = ROUTES.get(key) or LAST_SEGMENT.get(key.rsplit("/", 1)[-1])
    for name in DATA["reports"]:
        if handler is None and key.endswith(name.lower()):
            handler = report(name)
    if handler is not None:
        return handler(params)
    kept = KEPT.setdefault(key, [])
    if "datas" in params:
        return keep_datas(params, kept)
    if any(k not in DATA["client_fields"] for k in params):
        kept.append({k: v for k, v in params.items() if k not in DATA["client_fields"]})
    return ok(data=kept, Data=kept)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def params(self):
        url = urlsplit(self.path)
        p = dict(parse_qsl(url.query, keep_blank_values=True))
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length) if length else b""
        ctype = self.headers.get("Content-Type", "")
        if ctype.startswith("multipart/form-data"):
            msg = email.parser.BytesParser().parsebytes(b"Content-Type: " + ctype.encode() + b"\r\n\r\n" + body)
            for part in msg.get_payload():
                p[part.get_param("name", header="content-disposition")] = part.get_payload(decode=True).decode("utf-8")
        elif body.strip().startswith(b"{"):
            p.update({k: v if isinstance(v, str) else json.dumps(v) for k, v in json.loads(body).items()})
        elif body:
            p.update(parse_qsl(body.decode("utf-8"), keep_blank_values=True))
        return url.path, p

    def answer(self):
        path, p = self.params()
        with LOCK:
            reply = route(path, p)
        out = json.dumps(reply, ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(out)))
        self.end_headers()
        self.wfile.write(out)

    do_GET = answer
    do_POST = answer

    def log_message(self, fmt, *args):
        print("%s %s" % (self.command, self.path), flush=True)


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    ap = argparse.ArgumentParser(description="head-office web API stand-in")
    ap.add_argument("--port", type=int, default=int(os.environ.get("HEADOFFICE_PORT", "18081")))
    ap.add_argument("--seed", default=os.path.join(here, "seed.json"))
    ap.add_argument("--ftp-port", type=int, default=int(os.environ.get("HEADOFFICE_FTP_PORT", "0")))
    args = ap.parse_args()
    with open(args.seed, encoding="utf-8") as f:
        DATA.update(json.load(f))
    # the LAN store's rows (seed lan_store) stand beside the chain's
    for name, rows in DATA["lan_store"]["tables"].items():
        DATA["tables"].setdefault(name, []).extend(rows)
    ftp_start(args.ftp_port)
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print("head-office stand-in on http://127.0.0.1:%d/" % args.port, flush=True)
    server.serve_forever()


# --- member details, reservation search, take-out batch ---
# The member screen's detail tabs list the member operations done here, each under the number the
# screen's operation-type list gives it (MemberBusinss.GetOperTypeList for the sale-pay details,
# GetVipSettleOperTypeList for the settle details); a kind without a number there is not listed.
VIP_FLOWS = []
SALE_OPERTYPES = {"adjust": 2, "pointmoney": 3, "recharge": 4, "refund": 5, "point": 6}
SETTLE_OPERTYPES = {"recharge": 0, "refund": 1, "point": 2}
SCAN_CANCELLED = set()   # billnos of the scan orders cancelled here


def flow_kept(kind_of, handler):
    """Runs a member handler and, when it succeeds, keeps the operation as a detail row."""
    def kept(p):
        reply = handler(p)
        v = member_of(p)
        if reply.get("success") == "true" and v is not None:
            VIP_FLOWS.append({"kind": kind_of(p), "member": dict(v), "time": now(), "billno": p.get("billno") or "",
                              "memo": p.get("memo") or "", "amt": float(p.get("payamt") or p.get("point") or 0),
                              "give": float(p.get("givemoney") or 0), "payname": p.get("payname") or "",
                              "salename": p.get("salename") or ""})
        return reply
    return kept


def flows_of(p, numbers, start, end, opertype):
    """The kept operations of the asked type (an empty type: all), times, input code and bill number."""
    code, billno = p.get("inputCode") or p.get("inputcode") or "", p.get("billno") or ""
    return [f for f in VIP_FLOWS if f["kind"] in numbers and (opertype == "" or str(numbers[f["kind"]]) == opertype)
            and (p.get(start) or "") <= f["time"] <= (p.get(end) or "9999")
            and (not code or code in [str(f["member"].get(k) or "") for k in ("vipno", "vipid", "mobile", "vipname")])
            and (not billno or billno == f["billno"])]


def flow_page(rows, p, size_key):
    part, pages, total = page_of(rows, {"pagesize": p.get(size_key), "page": p.get("page")})
    return ok(data={"dataList": part, "totalPage": pages, "totalRecords": total})


def vip_sale_pay_details(p):
    """GetVipSalePayDetailList: opertype "" asks for every type."""
    rows = [dict({k: f["member"].get(k) for k in ("vipno", "vipname", "mobile", "typename")},
                 opertype=str(SALE_OPERTYPES[f["kind"]]), payname=f["payname"], billno=f["billno"], memo=f["memo"],
                 createtime=f["time"], salename=f["salename"], givemoney=f["give"],
                 addmoney=f["amt"] if f["kind"] in ("recharge", "adjust", "pointmoney") else 0,
                 decmoney=f["amt"] if f["kind"] == "refund" else 0)
            for f in flows_of(p, SALE_OPERTYPES, "startTime", "endTime", p.get("opertype") or "")]
    return flow_page(rows, p, "pageSize")


def vip_settle_details(p):
    """GetVipBillSettleDetailList: opertype is always a number."""
    rows = [dict({k: f["member"].get(k) for k in ("vipno", "vipname", "mobile", "typeid", "typename")},
                 billno=f["billno"], createtime=f["time"], payamt=f["amt"], freeamt=f["give"], remark=f["memo"],
                 opername=f["salename"])
            for f in flows_of(p, SETTLE_OPERTYPES, "starttime", "endtime", p.get("opertype") or "0")]
    return flow_page(rows, p, "rowCount")


def scan_order_cancel(p):
    """ScanCodeOrderBusiness.CancelOrder: the scan order of the billno sent is cancelled once."""
    billno = p.get("billno") or ""
    if not billno or billno in SCAN_CANCELLED:
        return fail(DATA["texts"]["order_cancelled"], returnCode="500", returnMsg=DATA["texts"]["order_cancelled"])
    SCAN_CANCELLED.add(billno)
    return ok(returnCode="200", returnObject={"billno": billno})


# The customers' orders placed by phone (seed scan_phone_orders), as the take-out screen's scan tab
# lists them (GetAllScanOrderList) and the host's worker fetches the pending ones (GetUnFinishOrder):
# an order without a time came in when the stand-in started; a cancelled one stands refused (10),
# one the store has generated stands at the status the client sets after it (2).
STARTED = now()
SCAN_GENERATED = ("ORDER_PAID", "ORDER_ACCEPTED", "ORDER_COOKED")   # the statuses the store sends once it generated an order


def phone_orders(p):
    """The orders of the store sent (sid), each with its status as it stands here."""
    rows = []
    for o in DATA["scan_phone_orders"]:
        o.setdefault("createtime", STARTED)
        if str(o["sid"]) == p.get("sid"):
            rows.append(dict(o, orderstatus=10 if o["billno"] in SCAN_CANCELLED else o["orderstatus"]))
    return rows


def scan_unfinished(p):
    """GetUnFinishOrder: the store's orders in the status sent."""
    rows = [o for o in phone_orders(p) if str(o["orderstatus"]) == p.get("orderstatus")]
    return ok(returnCode="200", returnObject={"pageList": rows})


def scan_order_list(p):
    """GetAllScanOrderList: the store's orders of the status and meal type sent (none sent: all), placed
    between the two times, one page of them."""
    rows = [o for o in phone_orders(p) if (not p.get("billstatus") or str(o["orderstatus"]) == p["billstatus"])
            and (not p.get("mealtype") or str(o["mealtype"]) == p["mealtype"])
            and p.get("starttime", "") <= o["createtime"] <= p.get("endtime", "")]
    part, pages, total = page_of(rows, {"pagesize": p.get("pagesize"), "page": p.get("pagenum")})
    return ok(returnCode="200", returnObject={"pageList": part, "total": total, "pages": pages})


def scan_order_status(p):
    """ApiSaleMasterTmpBusiness.UpdateOrderStatus: the order the store generated stands at 2; a refused or
    unknown order, or a status not sent on generating, is refused under errormessage, the key the client reads."""
    order = next((o for o in DATA["scan_phone_orders"] if o["billno"] == p.get("billno")), None)
    if order is None or p.get("orderstatus") not in SCAN_GENERATED or order["billno"] in SCAN_CANCELLED:
        text = DATA["texts"]["order_cancelled" if order and order["billno"] in SCAN_CANCELLED else "no_order"]
        return fail(text, errormessage=text)
    order["orderstatus"] = 2
    return ok()


ROUTES.update({
    "isv/boh/api/app/fm/order/list": scan_unfinished,
    "isv/boh/api/sync/flow/scan/order/list": scan_order_list,
    "api/weborder/updatestatus": scan_order_status,
    "api/apimember/memberchangemoney": flow_kept(lambda p: {"01": "recharge", "04": "refund"}.get(p.get("changetype"), "adjust"),
                                                 ROUTES["api/apimember/memberchangemoney"]),
    "api/apimember/memberchangepoint": flow_kept(lambda p: "point", ROUTES["api/apimember/memberchangepoint"]),
    "api/apimember/memberpointtomoney": flow_kept(lambda p: "pointmoney", ROUTES["api/apimember/memberpointtomoney"]),
    "api/apimember/getvipsalepaydetaillist": vip_sale_pay_details,
    "api/apimember/getvipbillsettledetaillist": vip_settle_details,
    "isv/boh/api/app/fm/order/cancel": scan_order_cancel,
})


# --- POS and member issue ---

def member_vip_code(p):
    """GenerateVipCode: the next card number of the member type's code that no member holds."""
    held = {m.get("vipno") for m in DATA["members"]}
    n = 1
    while "%s%06d" % (p.get("typecode"), n) in held:
        n += 1
    return ok(data="%s%06d" % (p.get("typecode"), n))


ROUTES.update({
    "api/apimember/generatevipcode": member_vip_code,
})


# --- login, rights and settings ---
SETTING_TYPES = {"sysparam": "8", "tableparam": "9", "orderparam": "10", "cashparam": "11"}


def config_params(p):
    """SetParams (the settings screen's save): the settings sent become the store's parameters, which
    the next login hands back (modifyParams), under the setting group's type."""
    for key, ptype in SETTING_TYPES.items():
        sent = {code: str(value) for code, value in json.loads(p.get(key) or "{}").items() if value is not None}
        DATA["login_parameters"] = [x for x in DATA["login_parameters"] if x["code"] not in sent] + \
            [{"code": code, "value": value, "type": ptype} for code, value in sent.items()]
    return ok()


def type_discount(p):
    """SetProTypeDiscount: the product types sent take their discount, which the next download carries."""
    for sent in json.loads(p.get("paramlist") or "[]"):
        for row in DATA["tables"]["t_bi_type"]:
            if row.get("typeid") == sent.get("typeid"):
                row["discount"] = sent.get("discount")
    return ok()


ROUTES.update({
    "api/appsystemconfig/configorderparam": config_params,
    "api/appordermanage/setprotypediscount": type_discount,
})


# The head office's file server, reached by FTP (SeviceLayer.FTPService at Constants.UpLoadFtpServerURI):
# UpLogBusiness sends the day's database and log archives there. A plain FTP listener on 127.0.0.1
# (--ftp-port) keeps each file sent (STOR) in memory, lists them (NLST) and gives them back (RETR).
import socket
import socketserver

FILES = {}         # file name -> the bytes sent


class FtpHandler(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode("utf-8"))

    def transfer(self, listener, send=None):
        """One passive-mode transfer: sends the bytes given, or answers what the client sent."""
        self.reply("150 opening data connection")
        conn, _ = listener.accept()
        with conn:
            if send is not None:
                conn.sendall(send)
                received = None
            else:
                received = b"".join(iter(lambda: conn.recv(65536), b""))
        listener.close()
        self.reply("226 transfer complete")
        return received

    def handle(self):
        self.reply("220 head-office file server stand-in")
        listener = None
        for raw in self.rfile:
            cmd, _, arg = raw.decode("utf-8", "replace").strip().partition(" ")
            cmd, name = cmd.upper(), os.path.basename(arg)
            if cmd == "USER":
                self.reply("331 password please")
            elif cmd == "PASS":
                self.reply("230 logged in")
            elif cmd == "PWD":
                self.reply('257 "/"')
            elif cmd == "CWD":
                self.reply("250 ok")
            elif cmd in ("TYPE", "OPTS", "MODE", "STRU"):
                self.reply("200 ok")
            elif cmd == "PASV":
                listener = socket.create_server(("127.0.0.1", 0))
                listener.settimeout(10)
                port = listener.getsockname()[1]
                self.reply("227 Entering Passive Mode (127,0,0,1,%d,%d)" % (port >> 8, port & 255))
            elif cmd == "STOR" and listener:
                data = self.transfer(listener)
                with LOCK:
                    FILES[name] = data
            elif cmd == "RETR" and listener and name in FILES:
                self.transfer(listener, FILES[name])
            elif cmd == "NLST" and listener:
                self.transfer(listener, "".join(n + "\r\n" for n in FILES).encode("utf-8"))
            elif cmd == "QUIT":
                self.reply("221 bye")
                return
            else:
                self.reply("550 not available" if cmd in ("RETR", "STOR", "NLST") else "502 not implemented")


def ftp_start(port):
    server = socketserver.ThreadingTCPServer(("127.0.0.1", port), FtpHandler)
    server.daemon_threads = True
    threading.Thread(target=server.serve_forever, daemon=True).start()
    print("head-office file server stand-in on ftp://127.0.0.1:%d/" % server.server_address[1], flush=True)


# --- tables, reservations and scan orders ---
# the reservation screens' clash check and seating (PAD_API, whose failures the client reads from
# Message), and the store's table orders paid by scanning the table's code (seed scan_orders,
# read by the ScanToBeginTable message's handler)

def reserve_fail(kept):
    text = DATA["texts"]["no_order" if kept is None else "reserve_seated" if kept["status"] == 1 else "order_cancelled"]
    return fail(text, Message=text)


def reserve_clashes(p):
    # booked (status 0) reservations of the tables sent whose arrival lies within their hold time
    # (arrivalmin, 60 minutes if none) of the arrival time sent
    arrival = time.mktime(time.strptime(p["arrivaltime"], "%Y-%m-%d %H:%M:%S"))
    tables = {t["tableid"] for t in json.loads(p.get("tablelist") or "[]")}
    return ok(Data=[r for r in RESERVES if r["status"] == 0 and tables & {t["tableid"] for t in r["reservetable"]}
                    and abs(time.mktime(time.strptime(r["arrivaltime"], "%Y-%m-%d %H:%M:%S")) - arrival)
                    < 60 * int(r.get("arrivalmin") or 60)])


def reserve_seat(p):
    kept = next((r for r in RESERVES if r["billid"] == p.get("billid")), None)
    if kept is None or kept["status"] != 0:
        return reserve_fail(kept)
    kept["status"] = 1
    return ok()


def scan_paid_orders(p):
    # the store's orders (the sid sent); once handed over an order stands prepaid, which the store
    # passes over
    orders = [o for o in DATA["scan_orders"] if str(o["tmp"]["sid"]) == p.get("sid")]
    reply = ok(returnCode="200", returnMsg="", returnObject={"orderList": json.loads(json.dumps(orders))})
    for o in orders:
        o["tmp"]["tablestatus"] = 3
    return reply


ROUTES.update({
    "pad_api/totableabouttime": reserve_clashes,
    "pad_api/opentable": reserve_seat,
    "isv/boh/api/app/fm/order/getorderbysancodepay": scan_paid_orders,
})


# --- returns, handover, print and leave ---

def printer_rows(p):
    """The printers set up here, as the store's machine downloads them into its t_printer_kitchen_set:
    under the store that asks and the machine number its login was given, standing (status 0).
    A printer bound to kitchen plans (the dish-set dialog's kind, seed print.sign_lists "0") comes once for each
    plan, area and dish type or dish the plan names, with the plan's data the kitchen print matches by: dishid, areatype
    (-1: all areas), typeid (*: all), printstyle, printdish (1: by dish)."""
    rows = []
    for x in PRINTERS:
        row = {k: v for k, v in x.items() if v not in (None, "")}
        row.update(spid=int(p.get("SPID") or 0), sid=int(p.get("sid") or 0), machno=int(DATA["machine"]["MACH_NO"]), status=0)
        ids = (x.get("dishids") or "").split(",")
        plans = [s for s in PRINT_SIGNS if s.get("dishid") in ids and s.get("opertype") in DATA["print"]["sign_lists"]["0"]]
        for s in plans:
            areas = ["-1"] if s.get("areaids") in (None, "", "0") else [a for a in s["areaids"].split(",") if a]
            types = ["*"] if s.get("productids") in (None, "", "0") else [t for t in s["productids"].split(",") if t]
            for area in areas:
                for typeid in types:
                    rows.append(dict(row, id=row["id"] * 1000 + len(rows), dishid=s["dishid"], areatype=area, typeid=typeid,
                                     printstyle=int(s.get("printstyle") or 0), printdish=1 if s.get("printdish") == "a" else 0))
        if not plans:
            rows.append(row)
    return rows


# a return bill's reverse upload is kept and answered as the sale upload is
LAST_SEGMENT.update({"rprdauth": upload_sale})


PRINT_TASKS = []   # the reprint tasks the stores sent, for the office to hand to their printers


def rest_print(p):
    """ApiPrintBusiness.restPrint: a reprint task of the bill sent is queued; with no bill it is refused
    under userMessage, the key the client shows."""
    if not p.get("billno"):
        return fail(DATA["texts"]["no_order"], userMessage=DATA["texts"]["no_order"])
    PRINT_TASKS.append({k: p.get(k) for k in ("billno", "opertype", "jobcontent")})
    return ok(data=PRINT_TASKS[-1])


ROUTES.update({"print/restprint": rest_print})


# --- sold-out limits of cloud stores (ApiProductWarnBusiness, miniverflag 1) ---
WARNS = {}   # (sid, productid, specid) -> the limit the store set


def warn_update(p):
    """updateWarnPro: each limit of the list sent is set, or replaced, under the store that sends it."""
    for w in json.loads(p.get("list") or "[]"):
        WARNS[(p.get("sid"), w.get("productid"), w.get("specid") or "")] = w
    return ok()


def warn_delete(p):
    """delete: the limits of the list sent are taken away."""
    for w in json.loads(p.get("list") or "[]"):
        WARNS.pop((p.get("sid"), w.get("productid"), w.get("specid") or ""), None)
    return ok()


def warn_list(p):
    """warnfindList: the store's limits, narrowed by the product and spec sent, as the sale lines the client reads."""
    rows = [dict(w, productname=w.get("name"), leftqty=float(w.get("warnqty") or 0) - float(w.get("saleqty") or 0))
            for (sid, productid, specid), w in WARNS.items()
            if sid == p.get("sid") and p.get("productid") in (None, "", productid) and p.get("specid") in (None, "", specid)]
    return ok(content={"list": rows})


ROUTES.update({
    "api/productwarn/updatewarnpro": warn_update,
    "api/productwarn/delete": warn_delete,
    "api/productwarn/warnfindlist": warn_list,
})

# --- reasons, authorisation, machines, recharge presets, take-out platform ---

def store_of(p):
    return int(p.get("sid") or 0)


# The reason settings (SettingViewModel, ApiReasonBusiness): the store's reason types and reasons, the
# rows the login download hands out (t_bi_reason_type, t_bi_reason_info), read under "result".
def reason_rows(table, p):
    return [r for r in DATA["tables"].setdefault(table, []) if r.get("sid") == store_of(p)]


def reason_of(p):
    return next((r for r in reason_rows("t_bi_reason_info", p)
                 if str(r.get("id")) == p.get("id") and r.get("code") == p.get("code")), None)


def reason_types(p):
    return ok(result={"TypeList": reason_rows("t_bi_reason_type", p)})


def reason_list(p):
    return ok(result={"ReasonList": [r for r in reason_rows("t_bi_reason_info", p) if r.get("typeid") == p.get("typeid")]})


def reason_add(p):
    """AddReason: the text under its type, with the next id and code of the store."""
    if not p.get("value") or p.get("typeid") not in [t.get("typeid") for t in reason_rows("t_bi_reason_type", p)]:
        return fail(DATA["texts"]["no_reason"])
    rows = DATA["tables"]["t_bi_reason_info"]
    n = max([int(r.get("id") or 0) for r in rows] + [0]) + 1
    rows.append({"id": n, "spid": int(p.get("SPID") or 0), "sid": store_of(p), "code": "%04d" % n,
                 "value": p["value"], "typeid": p["typeid"]})
    return ok()


def reason_update(p):
    reason = reason_of(p)
    if reason is None or not p.get("value"):
        return fail(DATA["texts"]["no_reason"])
    reason["value"] = p["value"]
    return ok()


def reason_delete(p):
    reason = reason_of(p)
    if reason is None:
        return fail(DATA["texts"]["no_reason"])
    DATA["tables"]["t_bi_reason_info"].remove(reason)
    return ok()


def authority_check(p):
    """AuthorityCheck (the authorise dialog's card, online): the store's user whose card (rfid) or code was
    given, not stopped, whose role holds the right asked; for the discount rights within the role's
    single-discount limit. The user comes back as data; a refusal under userMessage."""
    texts = DATA["authority"]
    sid = int(p.get("subid") or 0)
    card = p.get("rfid") or ""
    user = next((u for u in DATA["tables"]["sys_user"] if u.get("sid") == sid and card in (u.get("rfid"), u.get("code"))
                 and str(u.get("stopflag") or 0) == "0"), None)
    if not card or user is None:
        return fail(texts["no_card"], userMessage=texts["no_card"])
    menuid = p.get("menuid")
    if menuid in ("Auth_MAX_REMOVE_AMT", "Auth_TOTAL_REMOVE_AMT"):
        role = next((r for r in DATA["tables"]["sys_role"] if r.get("sid") == sid and r["roleid"] == user.get("roleid")), None)
        if role is None:
            return fail(texts["no_right"], userMessage=texts["no_right"])
        limit = float(role.get("orderoncediscount") or 0)
        if menuid == "Auth_MAX_REMOVE_AMT" and 0 < limit < float(p.get("amt") or 0):
            return fail(texts["over_discount"], userMessage=texts["over_discount"])
    elif not any(a.get("sid") == sid and a.get("roleid") == user.get("roleid") and a.get("menuid") == menuid
                 for a in DATA["tables"]["sys_auth"]):
        return fail(texts["no_right"], userMessage=texts["no_right"])
    return ok(data={k: v for k, v in user.items() if k != "pwd"})


def machine_list(p):
    """App/GetMachineList: the store's cash registers (sys_machine), under result.datasource."""
    store = next((s for s in DATA["tables"]["sys_store"] if s["sid"] == store_of(p)), {})
    rows = [dict(m, storename=store.get("name")) for m in DATA["tables"]["sys_machine"] if m.get("sid") == store_of(p)]
    return ok(result={"datasource": rows})


def recharge_presets(p):
    """GetDefaultAddMoneySet: the store's recharge presets for the member's type, smallest amount first."""
    rows = [{k: r[k] for k in ("ruleid", "amt", "givemoney", "givepoint", "favstr")} for r in DATA["recharge_presets"]
            if r["sid"] == store_of(p) and r["typeid"] == p.get("typeid")]
    return ok(data=sorted(rows, key=lambda r: r["amt"]))


def recharge_give(p):
    """GetGiveMoney: the preset of the member's type with the largest amount the recharge reaches (none: no gift)."""
    rows = [r for r in recharge_presets(p)["data"] if r["amt"] <= float(p.get("amt") or 0)]
    return ok(data=rows[-1] if rows else "")


ROUTES.update({
    "reason/getreasontypelist": reason_types,
    "reason/getreasonlist": reason_list,
    "reason/addreason": reason_add,
    "reason/updatereason": reason_update,
    "reason/deletereason": reason_delete,
    "api/authority/authoritycheck": authority_check,
    "app/getmachinelist": machine_list,
    "api/apimember/getdefaultaddmoneyset": recharge_presets,
    "api/apimember/getgivemoney": recharge_give,
})


# The take-out platforms' service (Constants.TakeOutURI, TakeOutBusiness): the platform account sends its
# take-out store id and password (the store's parameters TakeOut_ID / TakeOut_PWD, handed out at login);
# its orders (seed takeout_platform) stand as accepted (1) or refused (10) here (TAKEOUTS) or as new.

def platform_account(sid, pwd):
    return next((a for a in DATA["takeout_platform"]["accounts"] if a["sid"] == sid and a["pwd"] == pwd), None)


def platform_fail(**fields):
    text = DATA["takeout_platform"]["wrong_account"]
    return fail(text, Result="R1", summary=text, **fields)


def platform_orders(p):
    """PollGetTakeOutList: the account's orders, each at its status here."""
    sent = json.loads(p.get("jsonData") or "{}")
    account = platform_account(sent.get("sid"), sent.get("userpwd"))
    if account is None:
        return platform_fail()
    rows = []
    for o in DATA["takeout_platform"]["orders"]:
        if o["sid"] == account["store"]:
            o.setdefault("createtime", STARTED)
            o.setdefault("ordercreatetime", o["createtime"])
            status = TAKEOUTS.get(str(o["id"]), {}).get("orderstatus")
            rows.append(dict(o, orderstatus=o["orderstatus"] if status is None else status))
    return ok(Result="R0", data=rows)


def platform_status(p):
    """GetTakeOutStatus.rs: the account's flag per platform, under record ("1" where that platform's service
    stands closed, as the take-out screen reads it; "0" open)."""
    sent = json.loads(p.get("header") or "{}")
    account = platform_account(sent.get("sid"), sent.get("pwd"))
    if account is None:
        return platform_fail()
    return ok(Result="R0", record=account["status"])


ROUTES.update({
    "ytakeout/pollgettakeoutlist": platform_orders,
    "api/gettakeoutstatus.rs": platform_status,
})

if __name__ == "__main__":
    main()
