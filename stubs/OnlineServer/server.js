// Stand-in for the game's node online battle server, which GameNetworkSocketIO reaches at ws://{address}:3000 over
// Socket.IO (EIO=4). That server is a game's server and is not rebuilt: this plain stand-in, on the socket.io package,
// keeps a room for the players matched together, sends each sync to the room once all its players have reached it,
// relays each action to the room as the log and keeps it as the room's history, answers the history on request, and
// tells the room when a player leaves. The game server tells it a room's seats (POST /room?room=R&seats=ids&players=ids):
// the seats that are no player's (stored parties) count in the room's number, and the room is told of them as of
// players who left once the battle has begun (its first sync or action), so that the game plays them by itself.
// Start: node stubs/OnlineServer/server.js [port]   (port 3000 when none is given; it listens on 127.0.0.1 only)
const http = require('http');
const { Server } = require('socket.io');

const port = Number(process.argv[2] || 3000);
const httpServer = http.createServer((request, response) => {
	const url = new URL(request.url, 'http://127.0.0.1');
	if (request.method !== 'POST' || url.pathname !== '/room') {
		response.writeHead(404).end();
		return;
	}
	const players = url.searchParams.get('players').split(',');
	const entry = room(url.searchParams.get('room'));
	entry.absent = url.searchParams.get('seats').split(',').filter(id => !players.includes(id));
	console.log('room', url.searchParams.get('room'), 'seats without a player:', entry.absent.join(','));
	response.writeHead(200).end();
});
const io = new Server(httpServer);
// room -> { syncs: { event -> Set of the socket ids that reached it }, history: [{ action_id, action_log }],
//           absent: [user ids of the seats without a player], begun: whether the battle has begun }
const rooms = new Map();

function room(name) {
	if (!rooms.has(name)) {
		rooms.set(name, { syncs: {}, history: [], absent: [], begun: false });
	}
	return rooms.get(name);
}

function roomNum(name) {
	return String(members(name).size + room(name).absent.length);
}

// At the battle's first sync or action, the seats without a player are told to the room as players who left.
function begin(name) {
	const entry = room(name);
	if (!entry.begun) {
		entry.begun = true;
		for (const userId of entry.absent) {
			io.to(name).emit('c_disconnect', { user_id: userId });
		}
	}
}

function members(room) {
	return io.sockets.adapter.rooms.get(room) || new Set();
}

// Sends the sync to the room once every player in it has reached it; the count is of those that reached it.
function sendSyncIfAllReached(room, answer, key) {
	const reached = rooms.get(room).syncs[answer];
	if (reached && reached.size > 0 && [...members(room)].every(id => reached.has(id))) {
		io.to(room).emit(answer, { [key]: String(reached.size) });
		delete rooms.get(room).syncs[answer];
	}
}

const SYNCS = [
	['s_loading_finish_sync', 'c_loading_finish_sync', 'loading_finish_sync_num'],
	['s_battle_start_sync', 'c_battle_start_sync', 'battle_start_sync_num'],
];

io.on('connection', socket => {
	socket.onAny((event, data) => console.log(socket.id, event, JSON.stringify(data)));

	socket.on('s_connection', data => {
		socket.data.userId = data.user_id;
	});

	socket.on('s_join_room', data => {
		const name = String(data.room);
		socket.data.userId = data.user_id;
		socket.data.room = name;
		room(name);
		socket.join(name);
		io.to(name).emit('c_room_num', { room_num: roomNum(name) });
	});

	for (const [event, answer, key] of SYNCS) {
		socket.on(event, () => {
			const room = socket.data.room;
			if (room === undefined) {
				return;
			}
			if (event === 's_battle_start_sync') {
				begin(room);
			}
			const syncs = rooms.get(room).syncs;
			(syncs[answer] = syncs[answer] || new Set()).add(socket.id);
			sendSyncIfAllReached(room, answer, key);
		});
	}

	socket.on('s_dungeon_action', data => {
		const room = socket.data.room;
		if (room === undefined) {
			return;
		}
		begin(room);
		const history = rooms.get(room).history;
		const entry = { action_id: history.length + 1, action_log: data.log };
		history.push(entry);
		io.to(room).emit('c_action_log', { data: entry });
	});

	// The entry asked for by its action_id, or the latest one.
	socket.on('s_action_log_history', data => {
		const room = socket.data.room;
		const history = room === undefined ? [] : rooms.get(room).history;
		const entry = history.find(item => item.action_id === data.action_id) || history[history.length - 1];
		if (entry) {
			socket.emit('c_action_log_history', { action_log_history: entry });
		}
	});

	socket.on('disconnect', () => {
		const room = socket.data.room;
		if (room === undefined) {
			return;
		}
		console.log(socket.id, 'left room', room);
		io.to(room).emit('c_disconnect', { user_id: String(socket.data.userId) });
		io.to(room).emit('c_room_num', { room_num: roomNum(room) });
		for (const [, answer, key] of SYNCS) {
			const reached = rooms.get(room).syncs[answer];
			if (reached) {
				reached.delete(socket.id);
			}
			sendSyncIfAllReached(room, answer, key);
		}
	});
});

httpServer.listen(port, '127.0.0.1', () => console.log('online server stand-in listening on 127.0.0.1:' + port));
